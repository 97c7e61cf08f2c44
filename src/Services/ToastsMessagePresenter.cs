/*
 * Shows messages as MudBlazor snackbars at four severities and writes each to the console with a
 * severity prefix. The heading appears only in the console line, never in the snackbar.
 * OnCloseButtonClick is raised when a snackbar the user clicked later closes.
 */
using MudBlazor;
using BeldeBex.Client.Interfaces;

namespace BeldeBex.Client.Services;

public class ToastsMessagePresenter : IMessagePresenter
{
  public ToastsMessagePresenter(ISnackbar toastService)
  {
    _toastService = toastService;
  }

  public event Action? OnCloseButtonClick;
  
  public void ShowError(string message, string heading = "")
  {
    _addSnack(message, Severity.Error);

    // For example, ShowError("Timeout", "Save") logs "Error: |Save| Timeout"; with a null or empty
    // heading it logs "Error: Timeout".
    message = string.IsNullOrEmpty(heading) ? $"Error: {message}" : $"Error: |{heading}| {message}";
    Console.WriteLine(message);
  }

  public void ShowWarning(string message, string heading = "")
  {
    _addSnack(message, Severity.Warning);

    message = string.IsNullOrEmpty(heading) ? $"Warning: {message}" : $"Warning: |{heading}| {message}";
    Console.WriteLine(message);
  }

  public void ShowSuccess(string message, string heading = "")
  {
    _addSnack(message, Severity.Success);

    message = string.IsNullOrEmpty(heading) ? $"Success: {message}" : $"Success: |{heading}| {message}";
    Console.WriteLine(message);
  }

  public void ShowInfo(string message, string heading = "")
  {
    _addSnack(message, Severity.Info);

    message = string.IsNullOrEmpty(heading) ? $"Info: {message}" : $"Info: |{heading}| {message}";
    Console.WriteLine(message);
  }

  private void _addSnack(string message, Severity severity)
  {
    // The OnClose handler is attached only inside Onclick, so a snackbar that closes without ever
    // being clicked does not raise OnCloseButtonClick.
    _toastService.Add(message, severity, config =>
    {
      config.Onclick = sbr =>
      {
        sbr.OnClose += _ =>
        {
          OnCloseButtonClick?.Invoke();
        };

        return Task.CompletedTask;
      };
    }, "");
  }

  private readonly ISnackbar _toastService;
}
