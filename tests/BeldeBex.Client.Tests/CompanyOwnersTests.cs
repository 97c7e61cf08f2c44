/*
 * Tests the company-owners page: the seed owner's cells, creating an owner from a picked user, and
 * editing its name and notifications switch. Results are checked in the table rows and by reading
 * the owners back through the API.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.CompanyOwners;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto.Authorization;
using CompanyOwners = BeldeBex.Common.CQRS.CompanyOwners;

namespace BeldeBex.Client.Tests;

public class CompanyOwnersTests : AppTest
{
    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        var page = RenderPage<CompanyOwnersPage>("/CompanyOwnersPage");
        page.WaitForAssertion(() => Assert.Contains("ИП Петров", page.Markup));
        return page;
    }

    [Fact]
    public async Task ListsOwnersWithTheirUsers()
    {
        var page = await OpenPage();

        // Cells in column order: id, user's full name, owner name, phone, login and address. The
        // last cell holds only the row's buttons, so its text is empty.
        Assert.Equal(["20000000-0000-0000-0000-000000000001", "Иван Петров", "ИП Петров", "+7 900 000-00-01", "petrov", "Казань, ул. Баумана, 10", ""],
            page.FindAll("tbody tr td").Select(c => c.TextContent.Trim()));
    }

    [Fact]
    public async Task AddDialogStoresTheOwnerOfThePickedUser()
    {
        var page = await OpenPage();
        Click(page, "Создать");
        var picker = page.FindComponent<MudAutocomplete<UserDto>>();
        // Waits for the users to load; the first-name prefix must find exactly one user.
        page.WaitForAssertion(() => Assert.Equal(["client1"], picker.Instance.SearchFunc!("Оле", default).Result.Select(u => u.UserName)));

        await page.InvokeAsync(() => picker.Instance.ValueChanged.InvokeAsync(picker.Instance.SearchFunc!("Оле", default).Result.Single()));
        // Input 1 of the dialog is the owner name.
        page.FindAll(".mud-dialog input")[1].Change("ООО Козлов");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains(Rows(page), r => r.Contains("Олег Козлов ООО Козлов") && r.Contains("client1")));
    }

    [Fact]
    public async Task EditDialogSavesTheNameAndTheNotificationsSwitch()
    {
        var page = await OpenPage();
        ClickRow(page, 0);
        page.WaitForAssertion(() => Assert.Equal("ИП Петров", page.Find(".mud-dialog input").GetAttribute("value")));

        page.Find(".mud-dialog input").Change("ИП Петров И.И.");
        // The dialog's checkbox is the notifications switch, which the stored owner must then show
        // as on.
        page.Find(".mud-dialog input[type=checkbox]").Change(true);
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains("ИП Петров И.И.", Rows(page)[0]));
        var owner = (await Services.GetRequiredService<ICompanyOwnersApi>().Get(new CompanyOwners.GetQuery())).Items.Single();
        Assert.True(owner.IsEnableTelegrammNotifications);
        // Editing keeps the owner bound to the same user.
        Assert.Equal("petrov", owner.User.UserName);
    }
}
