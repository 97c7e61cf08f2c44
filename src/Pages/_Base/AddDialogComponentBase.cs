/*
 * Base for add dialogs: the form edits a Command created with the component, and a valid submit
 * sends it through the injected API while the spinner runs. On success it closes the dialog with
 * the command as its result.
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

public class AddDialogComponentBase<TDto, TAdd, TAddApi> : ComponentBase
    where TDto : EntityDtoBase
    where TAdd : AddEntityCommandBase
    where TAddApi : IAddApi<TDto, TAdd>
{
    [Inject]
    public required TAddApi AddApi { get; set; }

    [Inject]
    public required ISpinnerService Spinner { get; set; }

    [CascadingParameter]
    public MudDialogInstance ModalInstance { get; set; }

    /// <summary>
    /// Created through TAdd's parameterless constructor, which every command type therefore needs;
    /// each dialog instance starts with a new command.
    /// </summary>
    protected TAdd Command = Activator.CreateInstance<TAdd>();

    protected async Task HandleValidSubmit(EditContext arg)
    {
        var result = await Spinner.Load(async () =>
        {
            return await AddApi.Create(Command);
        });

        // A null result leaves the dialog open, so the user can correct the input and submit
        // again.
        if (result is null)
            return;

        ModalInstance.Close(DialogResult.Ok(Command));
    }

    protected void Cancel()
    {
        ModalInstance.Cancel();
    }

}
