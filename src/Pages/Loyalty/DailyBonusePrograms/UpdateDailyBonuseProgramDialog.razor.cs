/*
 * Sends the dialog's update command straight to the API without a spinner. It closes the dialog
 * with that command only on a non-null result; Cancel closes it as canceled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.DailyBonusePrograms;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;

public class UpdateDailyBonuseProgramDialogModel : ComponentBase
{
    [Inject]
    public required IDailyBonuseProgramsApi Api { get; set; }

    [Parameter]
    public required UpdateCommand Command { get; set; }

    [CascadingParameter]
    private MudDialogInstance ModalInstance { get; set; }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        var result = await Api.Update(Command);
        // A null result keeps the dialog open, so the page does not reload its table.
        if (result is not null)
        {
            ModalInstance.Close(DialogResult.Ok(Command));
        }
    }

    protected void Cancel() => ModalInstance.Cancel();
}
