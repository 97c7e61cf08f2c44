/*
 * Creates a daily bonuse program from the dialog's command through the API, under a loading
 * spinner. The dialog closes with the command only when the API returns an entity; Cancel closes
 * it as canceled.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.DailyBonusePrograms;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;

public class AddDailyBonuseProgramDialogModel : ComponentBase
{
    [Inject]
    public required IDailyBonuseProgramsApi Api { get; set; }

    [Parameter]
    public required CreateCommand Command { get; set; }

    [CascadingParameter]
    private MudDialogInstance ModalInstance { get; set; }

    [Inject]
    public required ISpinnerService Spinner { get; set; }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        // IsEnabled is set to true before sending, so every program created here starts enabled,
        // whatever the form held.
        Command.IsEnabled = true;
        var entity = await Spinner.Load<DailyBonuseProgramDto>(async () => await Api.Create(Command));
        // When no entity comes back, the dialog stays open and the calling page does not reload
        // its table.
        if (entity != null)
        {
            ModalInstance.Close(DialogResult.Ok(Command));
        }
    }

    protected void Cancel() => ModalInstance.Cancel();
}
