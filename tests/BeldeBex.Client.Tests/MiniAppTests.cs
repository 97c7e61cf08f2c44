/*
 * Exercises the chat mini app's main page without a browser. The script call for init data is
 * answered with a fixed string. The user then types a four-digit post code into single-character
 * boxes, checks the balance and starts a wash. Failures come back as toasts while the page stays
 * on the step that failed, so the user can try again.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Telegram;
using BeldeBex.Client.Services.Bl;
using CustomerSessions = BeldeBex.Common.CQRS.CustomerSessions;

namespace BeldeBex.Client.Tests;

public class MiniAppTests : AppTest
{
    /// <summary>
    /// The init data the chat app hands a user with chat id 500100, as the page's script reads it.
    /// </summary>
    private const string InitData = "query_id=AAHdF6IQ&user=%7B%22id%22%3A500100%2C%22first_name%22%3A%22%D0%9E%D0%BB%D0%B5%D0%B3%22%2C%22username%22%3A%22client1%22%7D&auth_date=1765700000&hash=0";

    private IRenderedComponent<MainLayout> OpenApp()
    {
        // Set up before rendering, so the page's first script call already gets this answer.
        JSInterop.Setup<string>("tmGetInitData").SetResult(InitData);
        var page = RenderPage<TmMainPage>("/Telegram/MainPage");
        // The greeting shows the init data was read and the page is ready for input.
        page.WaitForAssertion(() => Assert.Contains("Добро пожаловать, Олег!", Text(page.Find(".mud-main-content"))));
        return page;
    }

    private static void EnterCode(IRenderedComponent<MainLayout> page, string code)
    {
        // Types the first four characters of code, one per box; a shorter code throws.
        for (var i = 0; i < 4; i++)
            page.FindAll(".pincode input")[i].Input(code[i].ToString());
    }

    /// <summary>
    /// Single throws unless exactly one balance button exists, which the retrying callers wait out.
    /// </summary>
    private static AngleSharp.Dom.IElement CheckButton(IRenderedComponent<MainLayout> page)
        => page.FindAll("button").Single(b => b.TextContent.Contains("Проверить баланс"));

    [Fact]
    public void GreetsTheUserAndWaitsForACode()
    {
        var page = OpenApp();
        // Disabled before any digit has been entered.
        Assert.True(CheckButton(page).HasAttribute("disabled"));

        EnterCode(page, "0101");

        page.WaitForAssertion(() => Assert.False(CheckButton(page).HasAttribute("disabled")));
    }

    /// <summary>
    /// The code is entered character by character, so its leading zero is kept and 0101 selects
    /// Пост 1.
    /// </summary>
    [Fact]
    public void CodeWithALeadingZeroShowsTheCustomersBalanceAtThatPost()
    {
        var page = OpenApp();
        EnterCode(page, "0101");

        page.WaitForAssertion(() => CheckButton(page).Click());

        page.WaitForAssertion(() => Assert.Equal("Мойка на Баумана Пост Пост 1 Казань, ул. Баумана, 12 Ваш баланс: 500₽ Бонусы : 40₽ Скидка : 5% Начать мойку",
            Text(page.Find(".mud-main-content"))));
    }

    [Fact]
    public async Task StartingTheWashSucceedsClosesTheAppAndRecordsTheSession()
    {
        var page = OpenApp();
        EnterCode(page, "0101");
        page.WaitForAssertion(() => CheckButton(page).Click());
        page.WaitForAssertion(() => page.FindAll("button").Single(b => b.TextContent.Contains("Начать мойку")).Click());

        page.WaitForAssertion(() => Assert.Contains("Успешно!", page.Markup));
        // The app closes a second later, with no render to wait for.
        for (var tries = 0; tries < 50 && JSInterop.Invocations.All(i => i.Identifier != "window.Telegram.WebApp.close"); tries++)
            await Task.Delay(100);
        Assert.Contains("window.Telegram.WebApp.close", JSInterop.Invocations.Select(i => i.Identifier));
        // The session list is read by a signed-in client; the mini app itself ran without SignIn.
        await SignIn();
        // Two sessions: the one just started plus the single session the sessions page lists at
        // the start.
        Assert.Equal(2, (await Services.GetRequiredService<ICustomersSessionsApi>().Get(new CustomerSessions.GetQuery())).TotalCount);
    }

    [Fact]
    public async Task StartThatGetsNoAnswerStaysOnTheBalanceToTryAgain()
    {
        var page = OpenApp();
        EnterCode(page, "0101");
        page.WaitForAssertion(() => CheckButton(page).Click());
        page.WaitForAssertion(() => Assert.Contains("Ваш баланс: 500₽", page.Markup));

        // The server stops after the balance has loaded, so only the start request goes
        // unanswered.
        await Server.DisposeAsync();
        page.FindAll("button").Single(b => b.TextContent.Contains("Начать мойку")).Click();

        // The failed request becomes a toast, and the start button stays for another try.
        page.WaitForAssertion(() => Assert.NotEmpty(Toasts));
        Assert.Contains("Начать мойку", page.Markup);
    }

    [Fact]
    public void UnknownCodeShowsTheServersErrorAndStaysOnCodeEntry()
    {
        var page = OpenApp();
        EnterCode(page, "0109");

        page.WaitForAssertion(() => CheckButton(page).Click());

        // The server's 404 code and its message open the toast text.
        page.WaitForAssertion(() => Assert.Contains(Toasts, t => t.StartsWith("Code: 404, Error: Пост с кодом 0109 не найден")));
        Assert.Contains("Введите код поста.", page.Markup);
    }
}
