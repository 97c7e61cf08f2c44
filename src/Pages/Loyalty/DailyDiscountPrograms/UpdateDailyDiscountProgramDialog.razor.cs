/*
 * Dialog body that sends an update for a daily discount program and closes with the command when
 * the API answers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Services.Bl;

namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

using DailyDiscountPrograms = BeldeBex.Common.CQRS.DailyDiscountPrograms;

public class UpdateDailyDiscountProgramDialogModel : ComponentBase
{
    [Inject] public required IDailyDiscountProgramsApi Api { get; set; }

    [Parameter]
    public required DailyDiscountPrograms.UpdateCommand Command { get; set; }

    [CascadingParameter] private MudDialogInstance ModalInstance { get; set; }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        var result = await Api.Update(Command);
        // A null result leaves the dialog open, so the user can retry or cancel. Any non-null
        // result closes it with Ok carrying the command.
        if (result == null)
            return;

        ModalInstance.Close(DialogResult.Ok(Command));
    }

    protected void Cancel()
        => ModalInstance.Cancel();
}
