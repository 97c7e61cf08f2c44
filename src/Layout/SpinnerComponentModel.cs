/*
 * Toggles the spinner's visibility from ISpinnerService's show and hide events, subscribing on
 * init and unsubscribing on dispose.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Services;

namespace BeldeBex.Client.Layout;

/// <summary>
/// Shows the spinner while ISpinnerService says a request runs.
/// </summary>
public class SpinnerComponentModel : ComponentBase, IDisposable
{
    [Inject] public required ISpinnerService SpinnerService { get; set; }

    protected bool IsVisible { get; set; }

    protected override void OnInitialized()
    {
        SpinnerService.OnShow += Show;
        SpinnerService.OnHide += Hide;
    }

    private void Show() => SetVisible(true);

    private void Hide() => SetVisible(false);

    private void SetVisible(bool isVisible)
    {
        IsVisible = isVisible;
        // InvokeAsync moves the re-render onto the component's dispatcher, since the events may
        // fire from any thread.
        InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        SpinnerService.OnShow -= Show;
        SpinnerService.OnHide -= Hide;
    }
}
