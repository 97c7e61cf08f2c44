using AngleSharp.Dom;
using Bunit;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Layout;

namespace BeldeBex.Client.Tests;

/// <summary>
/// Renders the client's pages with the services Program.cs registers and its HttpClient pointed at the
/// stand-in API server running in-process with a fresh store.
/// </summary>
public abstract class AppTest : BunitContext, IAsyncLifetime
{
    protected readonly WebApplicationFactory<Program> Server = new();
    protected readonly MemoryLocalStorage Storage = new();

    protected AppTest()
    {
        DefaultWaitTimeout = TimeSpan.FromSeconds(5);
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton(Server.CreateClient());
        Services.AddClientServices();
        Services.AddSingleton<ILocalStorageService>(Storage);
    }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    protected IEnumerable<string> Toasts => Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(s => s.Message);

    protected Task SignIn() => Services.GetRequiredService<IAuthService>().SignIn("admin", "admin123");

    /// <summary>
    /// The page at that address inside the app's layout, which holds the dialog and toast providers.
    /// </summary>
    protected IRenderedComponent<MainLayout> RenderPage<TPage>(string address) where TPage : IComponent
    {
        Navigation.NavigateTo(address);
        return Render<MainLayout>(p => p.Add(l => l.Body, b =>
        {
            b.OpenComponent<TPage>(0);
            b.CloseComponent();
        }));
    }

    public Task InitializeAsync() => Task.CompletedTask;

    /// <summary>
    /// MudBlazor's services can only be disposed asynchronously, so xunit's synchronous Dispose is left empty.
    /// </summary>
    async Task IAsyncLifetime.DisposeAsync()
    {
        await DisposeAsync();
        await Server.DisposeAsync();
    }

    /// <summary>
    /// Waits until the page has loaded the record its dialogs are given (a private property of its
    /// model, set after the first rows may already show).
    /// </summary>
    protected static void WaitForLoaded<TPage>(IRenderedComponent<MainLayout> page, string property) where TPage : IComponent
    {
        var loaded = typeof(TPage).BaseType!.GetProperty(property, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!;
        page.WaitForAssertion(() => Assert.NotNull(loaded.GetValue(page.FindComponent<TPage>().Instance)));
    }

    protected static IReadOnlyList<string> Rows(IRenderedComponent<MainLayout> page)
        => page.FindAll("tbody tr.mud-table-row").Select(Text).ToList();

    /// <summary>
    /// An element's texts, one space between them and in place of each run of white space.
    /// </summary>
    protected static string Text(IElement element)
        => System.Text.RegularExpressions.Regex.Replace(
            string.Join(" ", element.Descendants<IText>().Select(t => t.Data)), @"\s+", " ").Trim();

    /// <summary>
    /// Clicks the button that shows this text, wherever it is on the page or in an open dialog.
    /// </summary>
    protected static void Click(IRenderedComponent<MainLayout> page, string text)
        => page.WaitForAssertion(() => page.FindAll("button").Last(b => b.TextContent.Trim() == text).Click());

    /// <summary>
    /// Clicks a button of the first row, once the table has stopped re-rendering it.
    /// </summary>
    protected static void ClickRow(IRenderedComponent<MainLayout> page, int button)
        => page.WaitForAssertion(() => page.FindAll("tbody tr")[0].QuerySelectorAll("button")[button].Click());

    protected override void Dispose(bool disposing)
    {
    }
}
