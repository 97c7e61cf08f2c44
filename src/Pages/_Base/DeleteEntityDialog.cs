/*
 * Confirmation dialog for deleting a record, showing a fixed question with a cancel button and a
 * confirm button. It reports the choice through the cascaded dialog instance: cancel gives a
 * cancelled result and confirm closes with Ok(true), so a caller only needs to check Canceled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
namespace BeldeBex.Client.Pages._Base;

public class DeleteEntityDialog : ComponentBase
{
    /// <summary>
    /// Supplied as a cascading value by the dialog host, so the component works only when opened
    /// through the dialog service.
    /// </summary>
    [CascadingParameter]
    private MudDialogInstance ModalInstance { get; set; }

    [Parameter]
    public string Message { get; set; }

    [Parameter]
    public long Id { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudText>(0);
            content.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Действительно удалить запись?")));
            content.CloseComponent();
        }));
        builder.AddAttribute(2, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Отмена")));
            actions.CloseComponent();

            // Sequence numbers continue from 3 instead of restarting, so the two buttons hold
            // distinct positions for render diffing.
            actions.OpenComponent<MudButton>(3);
            actions.AddAttribute(4, "Color", Color.Error);
            actions.AddAttribute(5, "Variant", Variant.Filled);
            actions.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            actions.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Да")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void Cancel()
    {
        ModalInstance.Cancel();
    }

    private void Submit()
    {
        ModalInstance.Close(DialogResult.Ok(true));
    }
}
