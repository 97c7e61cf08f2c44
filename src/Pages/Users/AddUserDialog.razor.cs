/*
 * Renders the add-user dialog in code: a MudDialog holding an EditForm bound to the inherited
 * Command, with data-annotation validation, a role selector, text fields for the user's details, a
 * numeric chat id field, and cancel and submit buttons. Each field writes edits straight into
 * Command through its ValueChanged callback. Submitting the form reaches the base
 * HandleValidSubmit only when validation passes, and that handler creates the user. The cancel
 * button closes the dialog through the base Cancel.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Dto.Users;
namespace BeldeBex.Client.Pages.Users
{

    public class AddUserDialog : AddUserDialogModel
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<EditForm>(0);
                content.AddAttribute(1, "Model", Command);
                // OnValidSubmit fires only after the DataAnnotationsValidator inside the form
                // reports no errors, so invalid input never reaches the create call.
                content.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                content.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(0);
                    form.CloseComponent();

                    form.OpenComponent<MudCard>(1);
                    form.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(0);
                        card.AddAttribute(1, "ChildContent", (RenderFragment)BuildFields);
                        card.CloseComponent();

                        card.OpenComponent<MudCardActions>(2);
                        card.AddAttribute(3, "ChildContent", (RenderFragment)BuildActions);
                        card.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                content.CloseComponent();
            }));
            // Left empty because the buttons are rendered in the card actions inside the EditForm,
            // and a submit-type button must sit inside the form to submit it.
            builder.AddAttribute(2, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder fields)
        {
            fields.OpenComponent<MudSelect<UserRole>>(0);
            fields.AddAttribute(1, "Label", "Роль пользователя");
            fields.AddAttribute(2, "Variant", Variant.Outlined);
            // For passes the expression to Command.Role so validation messages for that property
            // show on this field, while Value and ValueChanged form the two-way binding.
            fields.AddAttribute(3, "For", (Expression<Func<UserRole>>)(() => Command.Role));
            fields.AddAttribute(4, "Value", Command.Role);
            fields.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<UserRole>(this, value => Command.Role = value));
            fields.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
            {
                // Adds one option per UserRole enum value, labelled with its GetDescription text,
                // so a new enum member appears in the list without changes here.
                foreach (UserRole role in Enum.GetValues(typeof(UserRole)))
                {
                    items.OpenComponent<MudSelectItem<UserRole>>(0);
                    items.AddAttribute(1, "Value", role);
                    items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, role.GetDescription())));
                    items.CloseComponent();
                }
            }));
            fields.CloseComponent();

            // Region sequences 7 to 13 continue after the select's numbers, so each field keeps
            // its own stable position in the render tree across re-renders.
            AddField<MudTextField<string>, string>(fields, 7, () => Command.UserName, "Имя пользователя", Command.UserName, value => Command.UserName = value);
            AddField<MudTextField<string>, string>(fields, 8, () => Command.LastName, "Фамилия", Command.LastName, value => Command.LastName = value);
            AddField<MudTextField<string>, string>(fields, 9, () => Command.FirstName, "Имя", Command.FirstName, value => Command.FirstName = value);
            AddField<MudTextField<string>, string>(fields, 10, () => Command.Email, "Email", Command.Email, value => Command.Email = value);
            AddField<MudTextField<string>, string>(fields, 11, () => Command.Phone, "Телефон", Command.Phone, value => Command.Phone = value);
            AddField<MudTextField<string>, string>(fields, 12, () => Command.Description, "Комментарий", Command.Description, value => Command.Description = value);
            // The field is typed as a nullable long so the chat id can be left empty.
            AddField<MudNumericField<long?>, long?>(fields, 13, () => Command.TelegramChatId, "TM Chat Id", Command.TelegramChatId, value => Command.TelegramChatId = value);
        }

        private void BuildActions(RenderTreeBuilder actions)
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Отмена")));
            actions.CloseComponent();

            actions.OpenComponent<MudButton>(3);
            // The Submit type makes this button submit the enclosing EditForm instead of calling a
            // handler directly.
            actions.AddAttribute(4, "ButtonType", ButtonType.Submit);
            actions.AddAttribute(5, "Color", Color.Error);
            actions.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Добавить")));
            actions.CloseComponent();
        }

        /// <summary>
        /// Renders one bound MudBlazor input of type TComponent, where value is the current
        /// property value and setValue writes user edits back into Command.
        /// </summary>
        private void AddField<TComponent, TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field, string label, TValue value, Action<TValue> setValue)
            where TComponent : IComponent
        {
            // The region gives the inner attributes their own sequence space, so every call can
            // reuse 0 to 5 without clashing with the other fields.
            builder.OpenRegion(sequence);
            builder.OpenComponent<TComponent>(0);
            builder.AddAttribute(1, "For", field);
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
