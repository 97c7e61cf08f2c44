/*
 * Sends a create command for a daily discount program through the injected API inside the spinner,
 * then closes the hosting MudBlazor dialog with that command, or cancels it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.DailyDiscountPrograms;

namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

public class AddDailyDiscountProgramDialogModel : ComponentBase
{
    [Inject] public required IDailyDiscountProgramsApi Api { get; set; } = null!;

    [Parameter] public required CreateCommand Command { get; set; } = null!;

    [CascadingParameter] private MudDialogInstance ModalInstance { get; set; } = null!;
    [Inject] public required ISpinnerService Spinner { get; set; } = null!;

    protected async Task HandleValidSubmit(EditContext arg)
    {
        // The program is always created enabled, whatever the form held.
        Command.IsEnabled = true;

        var taskResult = await Spinner.Load(async () => { return await Api.Create(Command); });

        // A null result leaves the dialog open; otherwise the caller receives the submitted
        // Command as the dialog data.
        if (taskResult != null!) ModalInstance.Close(DialogResult.Ok(Command));
    }

    protected void Cancel()
    {
        ModalInstance.Cancel();
    }
}
