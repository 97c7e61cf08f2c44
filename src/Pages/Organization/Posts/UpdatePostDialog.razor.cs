/*
 * Renders a dialog whose edit form is bound to Command and edits a post's name, type and code.
 * Each field writes straight into Command through its ValueChanged callback. The
 * DataAnnotationsValidator checks the model's attributes, and only a valid submit reaches
 * HandleValidSubmit. The Cancel button is an ordinary click handler, so it skips validation.
 * Command, HandleValidSubmit and Cancel are inherited from UpdatePostDialogModel.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
namespace BeldeBex.Client.Pages.Organization.Posts
{
    public class UpdatePostDialog : UpdatePostDialogModel
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<EditForm>(2);
                // The form's model is the Command instance itself, so field edits change it in
                // place before any submit.
                content.AddAttribute(3, "Model", Command);
                content.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                // The EditContext argument goes unused; the fields bind to Command directly.
                content.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    // Without this validator the EditForm would report any input as valid, and
                    // OnValidSubmit would fire whatever the data-annotation attributes on Command
                    // say.
                    form.OpenComponent<DataAnnotationsValidator>(6);
                    form.CloseComponent();
                    form.OpenComponent<MudCard>(8);
                    form.AddAttribute(9, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(10);
                        card.AddAttribute(11, "ChildContent", (RenderFragment)BuildFields);
                        card.CloseComponent();
                        card.OpenComponent<MudCardActions>(38);
                        card.AddAttribute(39, "ChildContent", (RenderFragment)BuildActions);
                        card.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                content.CloseComponent();
            }));
            // DialogActions is left empty because the buttons must sit inside the EditForm for the
            // Save button to submit it.
            builder.AddAttribute(50, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder fields)
        {
            fields.OpenComponent<MudTextField<string>>(12);
            // For links the field to validation messages for Command.Name, while Value and
            // ValueChanged provide the two-way binding by hand.
            fields.AddAttribute(13, "For", (Expression<Func<string>>)(() => Command.Name));
            fields.AddAttribute(14, "Label", "Название");
            fields.AddAttribute(15, "Variant", Variant.Outlined);
            fields.AddAttribute(16, "Value", Command.Name);
            fields.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Command.Name = value));
            fields.CloseComponent();

            fields.OpenComponent<MudSelect<PostType>>(19);
            fields.AddAttribute(20, "Label", "Тип");
            fields.AddAttribute(21, "Variant", Variant.Outlined);
            fields.AddAttribute(22, "For", (Expression<Func<PostType>>)(() => Command.Type));
            fields.AddAttribute(23, "Value", Command.Type);
            fields.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<PostType>(this, value => Command.Type = value));
            fields.AddAttribute(25, "ChildContent", (RenderFragment)(items =>
            {
                // Adds one option per enum member in declaration order, labelled with its enum
                // name, so a new PostType member appears without changes here.
                foreach (var type in Enum.GetValues<PostType>())
                {
                    items.OpenComponent<MudSelectItem<PostType>>(26);
                    items.AddAttribute(27, "Value", type);
                    items.AddAttribute(28, "ChildContent", (RenderFragment)(item => item.AddContent(29, type.ToString())));
                    items.CloseComponent();
                }
            }));
            fields.CloseComponent();

            // Code is bound as a non-nullable int, so the field always holds a number and cannot
            // be left empty.
            fields.OpenComponent<MudNumericField<int>>(31);
            fields.AddAttribute(32, "For", (Expression<Func<int>>)(() => Command.Code));
            fields.AddAttribute(33, "Label", "Код поста");
            fields.AddAttribute(34, "Variant", Variant.Outlined);
            fields.AddAttribute(35, "Value", Command.Code);
            fields.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<int>(this, value => Command.Code = value));
            fields.CloseComponent();
        }

        private void BuildActions(RenderTreeBuilder actions)
        {
            actions.OpenComponent<MudButton>(40);
            actions.AddAttribute(41, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(43, "Отмена")));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(45);
            // A submit-type button sends the click through the EditForm, so Save first runs
            // validation and calls HandleValidSubmit only on valid input.
            actions.AddAttribute(46, "ButtonType", ButtonType.Submit);
            actions.AddAttribute(47, "Color", Color.Error);
            actions.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(49, "Сохранить")));
            actions.CloseComponent();
        }
    }
}
