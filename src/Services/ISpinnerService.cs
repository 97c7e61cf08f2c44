/*
 * Spinner control with show and hide events, plus Load overloads that wrap an async call.
 */
using System;
using System.Threading.Tasks;

namespace BeldeBex.Client.Services;

public interface ISpinnerService
{
    event Action OnShow;
    event Action OnHide;
    void Show();
    void Hide();
    Task<TResult> Load<TResult>(Func<Task<TResult>> func);
    Task Load(Func<Task> func);
}
