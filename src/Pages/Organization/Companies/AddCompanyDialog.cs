/*
 * Renders an add-company dialog in code instead of Razor markup, nesting render fragments from the
 * dialog down to an edit form, a card, its input fields and its buttons. Text fields read from and
 * write to the inherited Command, while the owner picker writes SelectedCompanyOwner. A valid
 * submit calls HandleValidSubmit, and the cancel button calls Cancel.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Organization.Companies;

public partial class AddCompanyDialog : AddCompanyDialogModel
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)RenderDialogContent);
        // The actions slot stays empty because the buttons are rendered inside the EditForm, where
        // a submit-type button can trigger OnValidSubmit.
        builder.AddAttribute(2, "DialogActions", (RenderFragment)(actionsBuilder => { }));
        builder.CloseComponent();
    }

    private void RenderDialogContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "Model", Command);
        // EditForm invokes this callback only after its validators find no errors on Command.
        builder.AddComponentParameter(2, "OnValidSubmit",
            EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // The EditContext argument is ignored, and the same RenderForm fragment is returned for
        // every context.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
        builder.CloseComponent();
    }

    private void RenderForm(RenderTreeBuilder builder)
    {
        // Adds data-annotation validation of Command to the form's EditContext so that fields
        // bound with For can show their messages.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderCard);
        builder.CloseComponent();
    }

    private void RenderCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCardContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderFields);
        builder.CloseComponent();

        builder.OpenComponent<MudCardActions>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderActions);
        builder.CloseComponent();
    }

    private void RenderFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAutocomplete<CompanyOwnerDto>>(0);
        builder.AddComponentParameter(1, "Label", "Владелец");
        // The cancellation token from the autocomplete is discarded, so a search that is already
        // running is not stopped when the user keeps typing.
        builder.AddComponentParameter(2, "SearchFunc",
            new Func<string, CancellationToken, Task<IEnumerable<CompanyOwnerDto>>>((value, _) => SearchCompanyOwners(value)));
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(4, "ToStringFunc",
            new Func<CompanyOwnerDto, string>(e => e != null ? e.Name + " (" + e.Address + ")" : ""));
        builder.AddComponentParameter(5, "Value", SelectedCompanyOwner);
        builder.AddComponentParameter(6, "ValueChanged",
            EventCallback.Factory.Create<CompanyOwnerDto>(this, value => { SelectedCompanyOwner = value; }));
        builder.CloseComponent();

        // Each call uses sequence numbers from its start value up to start+5, for example 10–15 or
        // 20–25. Steps of 10 keep these ranges from overlapping with each other or with the
        // autocomplete's 0–6, which keeps render diffing stable.
        AddTextField(builder, 10, () => Command.CompanyName, "Название", Command.CompanyName, value => Command.CompanyName = value);
        AddTextField(builder, 20, () => Command.Region, "Регион", Command.Region, value => Command.Region = value);
        AddTextField(builder, 30, () => Command.City, "Город/Населённый пункт", Command.City, value => Command.City = value);
        AddTextField(builder, 40, () => Command.Address, "Адрес", Command.Address, value => Command.Address = value);
        AddTextField(builder, 50, () => Command.Inn, "ИНН", Command.Inn, value => Command.Inn = value);
        AddTextField(builder, 60, () => Command.Ogrn, "ОГРН", Command.Ogrn, value => Command.Ogrn = value);
    }

    private void AddTextField(RenderTreeBuilder builder, int sequence, Expression<Func<string>> field, string label, string value, Action<string> setValue)
    {
        builder.OpenComponent<MudTextField<string>>(sequence);
        // The For expression identifies which Command property the field's validation messages
        // belong to.
        builder.AddComponentParameter(sequence + 1, "For", field);
        builder.AddComponentParameter(sequence + 2, "Label", label);
        builder.AddComponentParameter(sequence + 3, "Variant", Variant.Outlined);
        builder.AddComponentParameter(sequence + 4, "Value", value);
        // Creating the callback with this as the receiver makes the component re-render after
        // setValue writes the new text into Command.
        builder.AddComponentParameter(sequence + 5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.CloseComponent();
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddMarkupContent(0, "Отмена")));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(3);
        // As a submit button inside the EditForm, this triggers validation rather than calling a
        // handler directly.
        builder.AddComponentParameter(4, "ButtonType", ButtonType.Submit);
        builder.AddComponentParameter(5, "Color", Color.Error);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddMarkupContent(0, "Добавить")));
        builder.CloseComponent();
    }
}
