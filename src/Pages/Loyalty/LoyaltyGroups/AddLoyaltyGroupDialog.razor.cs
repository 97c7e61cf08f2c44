/*
 * Renders the add dialog for a loyalty group: a MudBlazor dialog wrapping an EditForm bound to the
 * inherited Command, with name and description fields and cancel and submit buttons. Field edits
 * write straight into Command, and a valid submit goes to the inherited HandleValidSubmit.
 */
using System.Linq.Expressions;
using System.Runtime.ConstrainedExecution;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;

public class AddLoyaltyGroupDialog : AddLoyaltyGroupDialogModel
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so Blazor's diff can match frames between renders.
        // Each nested RenderFragment gets its own builder, which is why RenderFields and
        // RenderActions restart at 0.
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<EditForm>(2);
            content.AddAttribute(3, "Model", Command);
            // EditForm raises OnValidSubmit only after DataAnnotationsValidator finds no errors on
            // Command, so the handler receives a model that passed its data annotations.
            content.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            // The EditContext argument is not used, because the fields read and write Command
            // directly.
            content.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(6);
                form.CloseComponent();
                form.OpenComponent<MudCard>(7);
                form.AddAttribute(8, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(9);
                    card.AddAttribute(10, "ChildContent", (RenderFragment)RenderFields);
                    card.CloseComponent();
                    card.OpenComponent<MudCardActions>(11);
                    card.AddAttribute(12, "ChildContent", (RenderFragment)RenderActions);
                    card.CloseComponent();
                }));
                form.CloseComponent();
            }));
            content.CloseComponent();
        }));
        // DialogActions is left empty and the buttons sit in the card inside the EditForm, because
        // a submit button outside the form element would not submit it.
        builder.AddAttribute(13, "DialogActions", (RenderFragment)(actions => { }));
        builder.CloseComponent();
    }

    private void RenderFields(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        // For points the field at Command.Name, so validation messages for that property show
        // under this field.
        builder.AddAttribute(1, "For", (Expression<Func<string>>)(() => Command.Name));
        builder.AddAttribute(2, "Label", "Название");
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Value", Command.Name);
        // Value together with ValueChanged forms a hand-written two-way binding: typing stores the
        // text in Command, and the next render feeds it back as Value.
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Command.Name = value; }));
        builder.CloseComponent();

        builder.OpenComponent<MudTextField<string>>(6);
        builder.AddAttribute(7, "For", (Expression<Func<string>>)(() => Command.Description));
        builder.AddAttribute(8, "Label", "Описание");
        builder.AddAttribute(9, "Variant", Variant.Outlined);
        builder.AddAttribute(10, "Value", Command.Description);
        builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { Command.Description = value; }));
        builder.CloseComponent();
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(3, "Отмена")));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(4);
        // The Submit type makes this button submit the EditForm, which runs validation and then
        // OnValidSubmit; the button has no OnClick of its own.
        builder.AddAttribute(5, "ButtonType", ButtonType.Submit);
        builder.AddAttribute(6, "Color", Color.Error);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, "Добавить")));
        builder.CloseComponent();
    }
}
