/*
 * Base for edit dialogs: the opening page passes in the command to edit as the Command parameter.
 * A valid submit sends it through the injected update API while the spinner runs, and success
 * closes the dialog with the command as its result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
namespace BeldeBex.Client.Pages._Base;

public class UpdateDialogComponentBase<TDto, TUpdate, TUpdateApi> : ComponentBase
    where TDto : EntityDtoBase
where TUpdate : UpdateEntityCommandBase
    where TUpdateApi : IUpdateApi<TDto, TUpdate>
{
    [Inject]
    public required TUpdateApi UpdateApi { get; set; }

    [Inject]
    public required ISpinnerService Spinner { get; set; }

    [CascadingParameter]
    public MudDialogInstance ModalInstance { get; set; }

    /// <summary>
    /// Set by the opening page through dialog parameters under the name Command; the form edits
    /// this object directly.
    /// </summary>
    [Parameter]
    public TUpdate Command { get; set; }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        var result = await Spinner.Load(async () =>
        {
            return await UpdateApi.Update(Command);
        });

        // A null result keeps the dialog open, so the caller receives no result and does not
        // reload.
        if (result is null)
            return;

        ModalInstance.Close(DialogResult.Ok(Command));
    }

    protected void Cancel()
    {
        ModalInstance.Cancel();
    }
}
