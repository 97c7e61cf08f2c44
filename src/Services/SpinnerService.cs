/*
 * Raises show and hide events for a loading spinner. Load wraps an async call and runs Hide in a
 * finally block, so even if the call or a Show subscriber throws, Hide still fires.
 */
using BeldeBex.Client.Interfaces;

namespace BeldeBex.Client.Services;

public class SpinnerService : ISpinnerService
{
  public event Action? OnShow;
  public event Action? OnHide;

  public void Show()
  {
    OnShow?.Invoke();
  }

  public void Hide()
  {
    OnHide?.Invoke();
  }

  public async Task<TResult> Load<TResult>(Func<Task<TResult>> func)
  {
    try
    {
      Show();
      return await func();
    }
    finally
    {
      Hide();
    }
  }

  public async Task Load(Func<Task> func)
  {
    try
    {
      Show();
      await func();
    }
    finally
    {
      Hide();
    }
  }
}
