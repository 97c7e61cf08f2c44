/*
 * Renders a MudBlazor confirmation dialog for restarting a post's program, with a switch for the
 * command's IsIgnoreWork flag. The PostRestartCommand is given the post id in OnInitialized,
 * edited by the switch, and validated by the EditForm through data annotations. On a valid submit,
 * the command goes to IPostsApi.Restart under the spinner service. Only a true result closes the
 * dialog with an Ok result that carries the command; Cancel dismisses it.
 */
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using Microsoft.AspNetCore.Components.Forms;
using Blazored.LocalStorage;

namespace BeldeBex.Client.Pages.Organization.CarWashes
{
    public class RestartPostDialog : ComponentBase
    {
        [Parameter] public required PostStatusDto Post { get; set; }
        [CascadingParameter] public MudDialogInstance ModalInstance { get; set; } = default!;
        [Inject] public required ISpinnerService Spinner { get; set; }
        [Inject] public required IPostsApi PostsApi { get; set; }

        /// <summary>
        /// One command instance serves the whole dialog: it is the EditForm model, the switch
        /// writes into it, and the same object is sent to the API and returned in the dialog
        /// result.
        /// </summary>
        protected readonly PostRestartCommand Command = new ();

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
        /// renders, and gaps in the numbering do no harm.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<EditForm>(2);
                dialog.AddComponentParameter(3, "Model", Command);
                dialog.AddComponentParameter(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                // The EditContext that EditForm passes in is unused here, because validation comes
                // from the DataAnnotationsValidator added first.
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
                            content.OpenComponent<MudText>(12);
                            content.AddAttribute(13, "ChildContent", (RenderFragment)(text =>
                                text.AddContent(14, "Вы действительно хотите перезагрузть программу поста?")));
                            content.CloseComponent();

                            // The switch is bound by hand. Value reads IsIgnoreWork on each
                            // render, and ValueChanged writes the new state back into the command
                            // that is submitted.
                            content.OpenComponent<MudSwitch<bool>>(16);
                            content.AddComponentParameter(17, "Label", "Игрнорировать клиентскую сессию");
                            content.AddComponentParameter(18, "Value", Command.IsIgnoreWork);
                            content.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Command.IsIgnoreWork = value));
                            content.CloseComponent();
                        }));
                        card.CloseComponent();

                        // The buttons sit inside the form, not in DialogActions, so the
                        // Submit-type button submits this EditForm and triggers validation.
                        card.OpenComponent<MudCardActions>(21);
                        card.AddAttribute(22, "ChildContent", (RenderFragment)(actions =>
                        {
                            actions.OpenComponent<MudButton>(23);
                            actions.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                            actions.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, "Отмена")));
                            actions.CloseComponent();

                            actions.OpenComponent<MudButton>(28);
                            actions.AddComponentParameter(29, "ButtonType", ButtonType.Submit);
                            actions.AddComponentParameter(30, "Color", Color.Error);
                            actions.AddAttribute(31, "ChildContent", (RenderFragment)(text => text.AddContent(32, "Перезагрузить")));
                            actions.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    form.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            // Left empty because the buttons are rendered inside the form above.
            builder.AddAttribute(33, "DialogActions", (RenderFragment)(actions => { }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs before the first render, so the command already targets the shown post when the
        /// user submits.
        /// </summary>
        protected override void OnInitialized()
        {
            Command.PostId = Post.Id;
        }
        protected async Task HandleValidSubmit(EditContext arg)
        {
            // Spinner.Load wraps the API call and yields its bool. On false the dialog stays open,
            // and the user can retry or cancel.
            if (await Spinner.Load<bool>(async () => await PostsApi.Restart(Command)))
            {
                ModalInstance.Close(DialogResult.Ok(Command));
            }
        }

        /// <summary>
        /// Dismisses the dialog as cancelled, so no command is returned to the caller.
        /// </summary>
        protected void Cancel() => ModalInstance.Cancel();
    }
}
