/*
 * Lets JavaScript call back into .NET. CustomEventInterop wraps a caller-supplied async callback
 * in a CustomEventHelper and passes a DotNetObjectReference to it to the JS function
 * addCustomEventListener. JS then invokes OnCustomEvent, which forwards the arguments to that
 * callback. Only the latest reference is kept, and Dispose releases it.
 */
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;


namespace BeldeBex.Client.Extensions
{
    public class CustomEventHelper
    {
        private readonly Func<EventArgs, Task> _callback;

        public CustomEventHelper(Func<EventArgs, Task> callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// JSInvokable exposes this method to JS under its own name. The returned task lets the JS
        /// side await the callback.
        /// </summary>
        [JSInvokable]
        public Task OnCustomEvent(EventArgs args)
        {
            return _callback(args);
        }
    }

    public class CustomEventInterop : IDisposable
    {
        private readonly IJSRuntime _jsRuntime;
        private DotNetObjectReference<CustomEventHelper> Reference;

        public CustomEventInterop(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        public ValueTask<string> SetupCustomEventCallback(Func<EventArgs, Task> callback)
        {
            // Each call releases the earlier reference before replacing it, so none stays pinned.
            Reference?.Dispose();
            Reference = DotNetObjectReference.Create(new CustomEventHelper(callback));
            return _jsRuntime.InvokeAsync<string>("addCustomEventListener", Reference);
        }

        public void Dispose()
        {
            Reference?.Dispose();
        }
    }
}
