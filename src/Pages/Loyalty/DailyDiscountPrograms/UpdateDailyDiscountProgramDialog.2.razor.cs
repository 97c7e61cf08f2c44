using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.DailyDiscountPrograms;

namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

/// <summary>
/// Backing class for the edit-discount-program dialog; the form hides the From and To pickers when
/// the program is round-the-clock.
/// </summary>
public class UpdateDailyDiscountProgramDialogModel : ComponentBase
{
    [Inject]
    public required IDailyDiscountProgramsApi Api { get; set; }

    [Parameter]
    public required UpdateCommand Command { get; set; }

    [CascadingParameter]
    private MudDialogInstance ModalInstance { get; set; }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        var result = await Api.Update(Command);
        // The dialog closes with Ok only when the update returns a result; otherwise it stays open
        // for another try.
        if (result is not null)
        {
            ModalInstance.Close(DialogResult.Ok(Command));
        }
    }

    protected void Cancel() => ModalInstance.Cancel();
}
