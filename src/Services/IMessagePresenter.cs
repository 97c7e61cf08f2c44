/*
 * Shows error, warning, success or info messages with an optional heading. OnCloseButtonClick
 * reports clicks on the close button.
 */
using System;

namespace BeldeBex.Client.Services;

public interface IMessagePresenter
{
    event Action OnCloseButtonClick;
    void ShowError(string message, string heading = "");
    void ShowWarning(string message, string heading = "");
    void ShowSuccess(string message, string heading = "");
    void ShowInfo(string message, string heading = "");
}
