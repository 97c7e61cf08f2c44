/*
 * Works the users page. It covers the four-user list, newest first with role names, and the add
 * dialog's role choice. It also covers editing, deleting and setting a password, checked in the
 * table or by signing in again. Dialog inputs are picked by index, so their order in each dialog
 * matters.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Users;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Tests;

public class UsersTests : AppTest
{
    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        var page = RenderPage<UsersPage>("/UsersPage");
        // Four users at the start; every test begins from this count.
        page.WaitForAssertion(() => Assert.Equal(4, Rows(page).Count));
        return page;
    }

    /// <summary>
    /// The button index picks the action in that user's row: 0 edits, 1 sets the password and 2
    /// deletes. Single throws while no row or several rows match, which the retry waits out.
    /// </summary>
    private static void ClickUserRow(IRenderedComponent<MainLayout> page, string userName, int button)
        => page.WaitForAssertion(() => page.FindAll("tbody tr").Single(r => r.TextContent.Contains(userName)).QuerySelectorAll("button")[button].Click());

    [Fact]
    public async Task ListsUsersNewestFirstWithTheirRoleDescriptions()
    {
        var page = await OpenPage();

        Assert.StartsWith("admin Анна Смирнова Администратор", Rows(page)[0]);
        Assert.StartsWith("petrov Иван Петров petrov@example.com +7 900 000-00-01 Владелец компании 01.11.2026", Rows(page)[3]);
        Assert.Contains("client1 Олег Козлов +7 900 000-00-02 Клиент 500100", Rows(page)[2]);
    }

    [Fact]
    public async Task AddDialogListsEveryRoleOnceAndStoresTheUser()
    {
        var page = await OpenPage();
        Click(page, "Создать");
        var roles = page.FindComponent<MudSelect<UserRole>>();
        // Clicking the control opens the popover whose items are checked next.
        roles.Find(".mud-input-control").Click();
        page.WaitForAssertion(() => Assert.Equal(["Клиент", "Владелец компании", "Менеджер", "Администратор"],
            page.FindAll(".mud-popover-open .mud-list-item").Select(i => i.TextContent.Trim())));

        // Picks Manager by raising the select's ValueChanged on the renderer's dispatcher rather
        // than clicking a list item.
        await page.InvokeAsync(() => roles.Instance.ValueChanged.InvokeAsync(UserRole.Manager));
        var inputs = page.FindAll(".mud-dialog input");
        inputs[1].Change("manager1");
        // Looked up again after the first change, since a re-render can leave elements found
        // earlier out of date; index 3 is the first name and 7 the chat id.
        page.FindAll(".mud-dialog input")[3].Change("Пётр");
        page.FindAll(".mud-dialog input")[7].Change("700300");
        page.Find(".mud-dialog form").Submit();

        // The new user is listed first, with the role shown as Менеджер.
        page.WaitForAssertion(() => Assert.StartsWith("manager1 Пётр Менеджер 700300", Rows(page)[0]));
    }

    [Fact]
    public async Task EditDialogOpensWithTheRowAndSavesAndDeleteRemoves()
    {
        var page = await OpenPage();
        ClickUserRow(page, "petrov", 0);
        // The edit dialog opens with role, user name, last name and first name in its first four
        // inputs.
        page.WaitForAssertion(() => Assert.Equal(["Владелец компании", "petrov", "Петров", "Иван"],
            page.FindAll(".mud-dialog input").Take(4).Select(i => i.GetAttribute("value"))));

        page.FindAll(".mud-dialog input")[3].Change("Илья");
        page.Find(".mud-dialog form").Submit();
        // Index 3 changes the first name, and the user stays in row 3.
        page.WaitForAssertion(() => Assert.StartsWith("petrov Илья Петров", Rows(page)[3]));

        ClickUserRow(page, "petrov", 2);
        Click(page, "Да");
        page.WaitForAssertion(() => Assert.Equal(3, Rows(page).Count));
    }

    [Fact]
    public async Task NewPasswordIsAcceptedAtSignIn()
    {
        var page = await OpenPage();
        ClickUserRow(page, "petrov", 1);
        page.WaitForAssertion(() => page.Find(".mud-dialog input[type=password]").Change("secret1"));
        page.Find(".mud-dialog form").Submit();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));

        // Signing in with the new password must return the user; a refused sign-in gives null and
        // fails the check.
        Assert.Equal("petrov", (await Services.GetRequiredService<IAuthService>().SignIn("petrov", "secret1"))?.UserName);
    }
}
