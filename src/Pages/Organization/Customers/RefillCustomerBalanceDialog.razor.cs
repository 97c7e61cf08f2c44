/*
 * Modal dialog that refills one customer's balance by an amount the user enters. The customer id
 * arrives as a parameter and is copied into the RefillCommand once on initialization, and the
 * numeric field writes straight into Command.Sum. Submitting runs data-annotation validation, then
 * sends the command through CustomersApi under the spinner. The dialog closes with the command as
 * its result only when the API returns a customer. Cancel dismisses the cascaded dialog instance.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Customers;

namespace BeldeBex.Client.Pages.Organization.Customers;

public class RefillCustomerBalanceDialog : ComponentBase
{
    /// <summary>
    /// Id клиента
    /// </summary>
    [Parameter] public required Guid CustomerId { get; set; }

    [Inject] public required ISpinnerService Spinner { get; set; }

    [Inject] public required ICustomersApi CustomersApi { get; set; }

    /// <summary>
    /// Команда
    /// </summary>
    protected RefillCommand Command { get; } = new();

    /// <summary>
    /// MudBlazor's dialog cascade supplies this when the dialog is opened through the dialog
    /// service. The null! only suppresses the nullable warning.
    /// </summary>
    [CascadingParameter] public MudDialogInstance ModalInstance { get; set; } = null!;

    /// <inheritdoc />
    protected override Task OnInitializedAsync()
    {
        // Copied only once, here. The form binds to Command, so the id must be set before any
        // submit.
        Command.Id = CustomerId;
        return Task.CompletedTask;
    }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        // Runs only after validation passes. A null result leaves the dialog open so the user can
        // retry or cancel. A non-null customer closes the dialog and hands the command back in the
        // dialog result.
        var customer = await Spinner.Load(async () => await CustomersApi.RefillBalance(Command));

        if (customer != null)
        {
            ModalInstance.Close(DialogResult.Ok(Command));
        }
    }

    protected void Cancel()
    {
        // Ends the dialog with a canceled result and no data.
        ModalInstance.Cancel();
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildForm);
        builder.CloseComponent();
    }

    private void BuildForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddComponentParameter(1, "Model", Command);
        builder.AddComponentParameter(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // The EditContext argument is ignored, and the card is built from the shared Command
        // instead.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(_ => BuildCard));
        builder.CloseComponent();
    }

    private void BuildCard(RenderTreeBuilder builder)
    {
        // The validator must sit inside the EditForm so that OnValidSubmit fires only when
        // Command's data annotations pass.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudCardContent>(0);
            card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                // Min 0 and Step 1 constrain the input. Edits flow back through ValueChanged into
                // Command.Sum, which keeps the field and the command in sync without @bind.
                content.OpenComponent<MudNumericField<decimal>>(0);
                content.AddComponentParameter(1, "Step", 1m);
                content.AddComponentParameter(2, "Min", 0m);
                content.AddComponentParameter(3, "Label", "Сумма пополнения, ₽");
                content.AddComponentParameter(4, "Value", Command.Sum);
                content.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => Command.Sum = value));
                content.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<MudCardActions>(2);
            card.AddAttribute(3, "ChildContent", (RenderFragment)(actions =>
            {
                // This button has no submit type, so clicking it only calls Cancel and skips form
                // validation.
                actions.OpenComponent<MudButton>(0);
                actions.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                actions.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Отмена")));
                actions.CloseComponent();

                actions.OpenComponent<MudButton>(3);
                // The submit type makes this button trigger the EditForm's validation and then
                // HandleValidSubmit.
                actions.AddComponentParameter(4, "ButtonType", ButtonType.Submit);
                actions.AddComponentParameter(5, "Color", Color.Error);
                actions.AddAttribute(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Сохранить")));
                actions.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
