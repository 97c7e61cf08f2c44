/*
 * Renders a MudBlazor edit form for a car wash, with a company autocomplete, a time-zone select
 * and outlined text fields for name, region, city and address, followed by Cancel and Save
 * buttons. Command, SelectedCompany, SelectedTimeZone, TimeZones, SearchCompanies,
 * HandleValidSubmit and Cancel are inherited from UpdateCarWashDialogModel, and this class only
 * builds the render tree around them. The text fields write directly into Command properties,
 * while the two pickers write into SelectedCompany and SelectedTimeZone. The EditForm validates
 * Command through data annotations before HandleValidSubmit runs.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;

namespace BeldeBex.Client.Pages.Organization.CarWashes
{
    public class UpdateCarWashDialog : UpdateCarWashDialogModel
    {
        /// <summary>
        /// Sequence numbers are literals tied to each source position so the renderer can match
        /// frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<EditForm>(2);
                dialog.AddComponentParameter(3, "Model", Command);
                dialog.AddComponentParameter(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                dialog.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(6);
                    form.CloseComponent();
                    form.OpenComponent<MudCard>(8);
                    form.AddAttribute(9, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(10);
                        card.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
                        {
                            content.OpenComponent<MudAutocomplete<CompanyDto>>(12);
                            content.AddComponentParameter(13, "Label", "Компания");
                            // Adapts SearchCompanies to the two-argument search signature by
                            // dropping the cancellation token, so only the typed text reaches it.
                            content.AddComponentParameter(14, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<CompanyDto>>>((value, _) => SearchCompanies(value)));
                            content.AddComponentParameter(15, "Variant", Variant.Outlined);
                            // Displays a company as its name followed by its address in
                            // parentheses: name A with address B shows as "A (B)". A null
                            // selection shows as empty text.
                            content.AddComponentParameter(16, "ToStringFunc", new Func<CompanyDto, string>(e => e != null ? e.CompanyName + " (" + e.Address + ")" : ""));
                            // The chosen company is kept in SelectedCompany rather than in a
                            // Command property, and the autocomplete reads it back on each render.
                            content.AddComponentParameter(17, "Value", SelectedCompany);
                            content.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<CompanyDto>(this, value => SelectedCompany = value));
                            content.CloseComponent();

                            content.OpenComponent<MudSelect<TimeZoneInfo>>(20);
                            content.AddComponentParameter(21, "Label", "Изменить часовой пояс");
                            // A null time zone displays as empty text; otherwise the select shows
                            // its DisplayName.
                            content.AddComponentParameter(22, "ToStringFunc", new Func<TimeZoneInfo, string>(tz => tz != null ? tz.DisplayName : ""));
                            content.AddComponentParameter(23, "Variant", Variant.Outlined);
                            content.AddComponentParameter(24, "Value", SelectedTimeZone);
                            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<TimeZoneInfo>(this, value => SelectedTimeZone = value));
                            content.AddAttribute(26, "ChildContent", (RenderFragment)(items =>
                            {
                                // Adds one MudSelectItem per entry in TimeZones. Every item reuses
                                // sequence 27 because sequences identify the source position, not
                                // the item.
                                foreach (var timeZone in TimeZones)
                                {
                                    items.OpenComponent<MudSelectItem<TimeZoneInfo>>(27);
                                    items.AddComponentParameter(28, "Value", timeZone);
                                    items.CloseComponent();
                                }
                            }));
                            content.CloseComponent();

                            // Each call uses six sequence numbers from its start. Starts spaced
                            // seven apart (30, 37, 44, 51) therefore never overlap, and the card
                            // actions can begin at 58.
                            AddTextField(content, 30, () => Command.Name, "Название", Command.Name, value => Command.Name = value);
                            AddTextField(content, 37, () => Command.Region, "Регион", Command.Region, value => Command.Region = value);
                            AddTextField(content, 44, () => Command.City, "Город/Населённый пункт", Command.City, value => Command.City = value);
                            AddTextField(content, 51, () => Command.Address, "Адрес", Command.Address, value => Command.Address = value);
                        }));
                        card.CloseComponent();

                        card.OpenComponent<MudCardActions>(58);
                        card.AddAttribute(59, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(60);
                            actions.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                            actions.AddAttribute(62, "ChildContent", (RenderFragment)(text => text.AddContent(63, "Отмена")));
                            actions.CloseComponent();

                            actions.OpenComponent<MudButton>(65);
                            actions.AddComponentParameter(66, "ButtonType", ButtonType.Submit);
                            actions.AddComponentParameter(67, "Color", Color.Error);
                            actions.AddAttribute(68, "ChildContent", (RenderFragment)(text => text.AddContent(69, "Сохранить")));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            // Left empty because Cancel and Save are rendered inside the form, which keeps the
            // Submit button within the EditForm.
            builder.AddAttribute(70, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one outlined MudTextField bound to a Command string and occupies sequence through
        /// sequence + 5. For a start of 44, the component opens at 44 and ValueChanged lands at 49.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string label, string value, Action<string> setValue)
        {
            builder.OpenComponent<MudTextField<string>>(sequence);
            // For gives the field the property expression, so it can show DataAnnotations messages
            // for that member from the form's EditContext.
            builder.AddComponentParameter(sequence + 1, "For", field);
            builder.AddComponentParameter(sequence + 2, "Label", label);
            builder.AddComponentParameter(sequence + 3, "Variant", Variant.Outlined);
            // value is read at render time and setValue writes edits back, so together they make
            // the two-way binding for the field.
            builder.AddComponentParameter(sequence + 4, "Value", value);
            builder.AddComponentParameter(sequence + 5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
        }
    }
}
