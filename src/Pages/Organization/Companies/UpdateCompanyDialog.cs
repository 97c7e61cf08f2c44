/*
 * Builds the company edit dialog: a MudDialog whose content is an EditForm bound to Command, with
 * data-annotation validation, an owner autocomplete, text fields for name, region, city, address,
 * Inn and Ogrn, and cancel and save buttons. Each text field writes edits straight into Command
 * through its change callback, while the owner choice goes through SelectedCompanyOwner.
 * Submitting validates Command and calls HandleValidSubmit only if it passes; the cancel button
 * calls Cancel.
 */
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Companies;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using System.ComponentModel.DataAnnotations;

namespace BeldeBex.Client.Pages.Organization.Companies;

/// <summary>
/// Adds only rendering. The command, owner selection, owner search and the submit and cancel
/// handlers are inherited members of UpdateCompanyDialogModel.
/// </summary>
public class UpdateCompanyDialog : UpdateCompanyDialogModel
{
    /// <summary>
    /// The integer passed with each frame is a sequence number that Blazor's diffing uses to match
    /// frames between renders. Each one must stay fixed for its call site and unique within the
    /// method, but the numbers need not be contiguous.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudDialog>(0);
        // DialogContent receives the whole form, and the buttons sit inside it too, so the save
        // button belongs to the form.
        __builder.AddAttribute(1, "DialogContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(2);
            // The model is Command itself, so validation checks Command's annotations and the
            // fields edit it in place.
            __builder2.AddComponentParameter(3, "Model", Command);
            // HandleValidSubmit runs only after the form validates; an invalid form shows its
            // messages and does not call it.
            __builder2.AddComponentParameter(4, "OnValidSubmit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, HandleValidSubmit));
            __builder2.AddAttribute(5, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                // The validator hooks the annotations on Command's type into the EditContext;
                // without it the form would treat any input as valid.
                __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(6);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(7, "\n            ");
                __builder3.OpenComponent<global::MudBlazor.MudCard>(8);
                __builder3.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.OpenComponent<global::MudBlazor.MudCardContent>(10);
                    __builder4.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<global::MudBlazor.MudAutocomplete<global::BeldeBex.Common.Dto.Users.CompanyOwnerDto>>(12);
                        __builder5.AddComponentParameter(13, "Label", "Владелец");
                        // The search function drops the cancellation token the autocomplete passes
                        // and forwards only the typed text to SearchCompanyOwners.
                        __builder5.AddComponentParameter(14, "SearchFunc", new global::System.Func<global::System.String, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<global::System.Collections.Generic.IEnumerable<BeldeBex.Common.Dto.Users.CompanyOwnerDto>>>((value, _) => this.SearchCompanyOwners(value)));
                        __builder5.AddComponentParameter(15, "Variant", global::MudBlazor.Variant.Outlined);
                        // Shows an owner as its name followed by its address in parentheses, so
                        // Name "Alpha" and Address "Main 1" give "Alpha (Main 1)". A null owner
                        // shows an empty string, so a cleared box renders blank.
                        __builder5.AddComponentParameter(16, "ToStringFunc", new global::System.Func<BeldeBex.Common.Dto.Users.CompanyOwnerDto, string>(e => e != null ? ((e.Name + " (") + e.Address) + ")" : ""));
                        // Value and ValueChanged form a two-way binding: a pick is assigned to
                        // SelectedCompanyOwner, not written directly into Command.
                        __builder5.AddComponentParameter(17, "Value", SelectedCompanyOwner);
                        __builder5.AddComponentParameter(18, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::BeldeBex.Common.Dto.Users.CompanyOwnerDto>(this, __value => SelectedCompanyOwner = __value));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(19, "\n\n                    ");
                        // Each text field receives an expression naming the bound Command
                        // property, a label, the outlined style, the current value and a callback
                        // that writes edits back. The expression ties the field to that property's
                        // validation messages.
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_0(__builder5, 20, 21, () => Command.CompanyName, 22, "Название", 23, global::MudBlazor.Variant.Outlined, 24, Command.CompanyName, 25, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.CompanyName = __value));
                        __builder5.AddMarkupContent(26, "\n                    ");
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_1(__builder5, 27, 28, () => Command.Region, 29, "Регион", 30, global::MudBlazor.Variant.Outlined, 31, Command.Region, 32, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.Region = __value));
                        __builder5.AddMarkupContent(33, "\n                    ");
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_2(__builder5, 34, 35, () => Command.City, 36, "Город/Населённый пункт", 37, global::MudBlazor.Variant.Outlined, 38, Command.City, 39, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.City = __value));
                        __builder5.AddMarkupContent(40, "\n                    ");
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_3(__builder5, 41, 42, () => Command.Address, 43, "Адрес", 44, global::MudBlazor.Variant.Outlined, 45, Command.Address, 46, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.Address = __value));
                        __builder5.AddMarkupContent(47, "\n                    ");
                        // Inn and Ogrn are bound as plain strings like the other fields, so any
                        // client-side format checks come only from Command's annotations.
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_4(__builder5, 48, 49, () => Command.Inn, 50, "ИНН", 51, global::MudBlazor.Variant.Outlined, 52, Command.Inn, 53, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.Inn = __value));
                        __builder5.AddMarkupContent(54, "\n                    ");
                        global::__Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog.TypeInference.CreateMudTextField_5(__builder5, 55, 56, () => Command.Ogrn, 57, "ОГРН", 58, global::MudBlazor.Variant.Outlined, 59, Command.Ogrn, 60, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, __value => Command.Ogrn = __value));
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(61, "\n\n                ");
                    // The card actions hold both buttons, which keeps them inside the EditForm.
                    __builder4.OpenComponent<global::MudBlazor.MudCardActions>(62);
                    __builder4.AddAttribute(63, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(64);
                        // The cancel button has no submit type, so clicking it calls Cancel
                        // without submitting the form or running validation.
                        __builder5.AddComponentParameter(65, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, this.Cancel));
                        __builder5.AddAttribute(66, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            __builder6.AddMarkupContent(67, "Отмена");
                        }
                        ));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(68, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(69);
                        // Submit makes this button submit the enclosing EditForm, which starts
                        // validation and, if it passes, calls HandleValidSubmit.
                        __builder5.AddComponentParameter(70, "ButtonType", global::MudBlazor.ButtonType.Submit);
                        __builder5.AddComponentParameter(71, "Color", global::MudBlazor.Color.Error);
                        __builder5.AddAttribute(72, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                            __builder6.AddMarkupContent(73, "Сохранить");
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        // DialogActions is rendered empty because the buttons live in the card inside the form; a
        // button placed here would be outside the EditForm and could not submit it.
        __builder.AddAttribute(74, "DialogActions", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
        }
        ));
        __builder.CloseComponent();
    }
}
