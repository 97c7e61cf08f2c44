/*
 * Tests the seed company's customers page: the header totals, newest-first order, the add and edit
 * dialogs, balance top-up, and the edit dialog as seen by a signed-in owner. OpenPage waits for
 * both the two rows and the balance total before any test acts. Pick waits until an autocomplete's
 * search yields exactly one match and then sets it as the value, so an ambiguous text fails rather
 * than picking at random.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.Customers;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.CQRS.Auth;
using BeldeBex.Common.Dto.Users;
using Customers = BeldeBex.Common.CQRS.Customers;

namespace BeldeBex.Client.Tests;

public class CustomersTests : AppTest
{
    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        // The CompanyId in the query string selects whose customers are listed.
        var page = RenderPage<CustomersPage>("/CustomersPage?CompanyId=30000000-0000-0000-0000-000000000001");
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        // Waiting on the total as well keeps later assertions from reading the header before it is
        // filled.
        page.WaitForAssertion(() => Assert.Contains("Общий баланс клиентов : 620", Text(page.Find(".mud-main-content"))));
        return page;
    }

    private async Task<List<CustomerDto>> Stored()
        => (await Services.GetRequiredService<ICustomersApi>().Get(new Customers.GetQuery())).Items.ToList();

    private static async Task Pick<T>(IRenderedComponent<MainLayout> page, string text)
    {
        var picker = page.FindComponent<MudAutocomplete<T>>();
        page.WaitForAssertion(() => Assert.Single(picker.Instance.SearchFunc!(text, default).Result));
        await page.InvokeAsync(() => picker.Instance.ValueChanged.InvokeAsync(picker.Instance.SearchFunc!(text, default).Result.Single()));
    }

    [Fact]
    public async Task ShowsTheCompanysTotalsAndCustomersNewestFirst()
    {
        var page = await OpenPage();

        Assert.Contains("Всего клиентов : 2 Общий баланс клиентов : 620 Общие бонусы клиентов : 40", Text(page.Find(".mud-main-content")));
        // The most recent customer comes first; columns run id, login, name, card number, balance,
        // bonuses, discount and date.
        Assert.StartsWith("70000000-0000-0000-0000-000000000002 client2 Мария Волкова 500200 120.00 0.00 0.00 03.11.2026", Rows(page)[0]);
        Assert.Contains("client1 Олег Козлов 500100 500.00 40.00 5.00 Постоянные", Rows(page)[1]);
        // The back link leads to the companies page.
        Assert.Equal("CompaniesPage", page.Find(".mud-main-content a").GetAttribute("href"));
    }

    [Fact]
    public async Task CreateOpensTheAddDialogAndTheCustomerAppears()
    {
        var page = await OpenPage();
        Click(page, "Создать");

        await Pick<CompanyDto>(page, "Чист");
        await Pick<UserDto>(page, "Иван");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains("petrov Иван Петров", Rows(page)[0]));
    }

    [Fact]
    public async Task EditOpensWithTheCustomersCompanyAndUserAndChangesThatCustomer()
    {
        var page = await OpenPage();
        // Button 1 of a row opens the edit dialog, and button 0 opens the top-up.
        page.WaitForAssertion(() => page.FindAll("tbody tr")[0].QuerySelectorAll("button")[1].Click());
        page.WaitForAssertion(() => Assert.Equal("client2", page.FindComponent<MudAutocomplete<UserDto>>().Instance.Value?.UserName));
        Assert.Equal("Чистый берег", page.FindComponent<MudAutocomplete<CompanyDto>>().Instance.Value?.CompanyName);
        // For the admin, the company can still be changed while editing.
        Assert.False(page.FindComponent<MudAutocomplete<CompanyDto>>().Instance.Disabled);

        await Pick<UserDto>(page, "Иван");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains("petrov Иван Петров 120.00", Rows(page)[0]));
        var edited = (await Stored()).Single(c => c.Id == Guid.Parse("70000000-0000-0000-0000-000000000002"));
        Assert.Equal("petrov", edited.User.UserName);

        var auth = Services.GetRequiredService<IAuthService>();
        // Gives the user now bound to the customer a password and signs in as them; with that
        // sign-in the same dialog opens with the company picker disabled.
        await auth.SetUserPassword(new SetUserPasswordCommand { UserId = edited.User.Id, Password = "owner1" });
        await auth.SignIn("petrov", "owner1");
        page.WaitForAssertion(() => page.FindAll("tbody tr")[0].QuerySelectorAll("button")[1].Click());
        page.WaitForAssertion(() => Assert.True(page.FindComponent<MudAutocomplete<CompanyDto>>().Instance.Disabled));
    }

    [Fact]
    public async Task TopUpRaisesTheBalanceAndTheCompanyTotal()
    {
        var page = await OpenPage();
        page.WaitForAssertion(() => page.FindAll("tbody tr")[0].QuerySelectorAll("button")[0].Click());

        // Retried until the top-up dialog has rendered its amount input.
        page.WaitForAssertion(() => page.Find(".mud-dialog input").Change("250"));
        page.Find(".mud-dialog form").Submit();

        // 120 plus 250 gives 370 on the row, and the company total goes from 620 to 870.
        page.WaitForAssertion(() => Assert.Contains("Мария Волкова 500200 370.00", Rows(page)[0]));
        page.WaitForAssertion(() => Assert.Contains("Общий баланс клиентов : 870", Text(page.Find(".mud-main-content"))));
    }

    [Fact]
    public async Task CancelledTopUpChangesNothing()
    {
        var page = await OpenPage();
        page.WaitForAssertion(() => page.FindAll("tbody tr")[0].QuerySelectorAll("button")[0].Click());

        page.WaitForAssertion(() => page.Find(".mud-dialog input").Change("250"));
        Click(page, "Отмена");

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        // After Cancel the stored balance is still 120.
        Assert.Equal(120m, (await Stored()).Single(c => c.Id == Guid.Parse("70000000-0000-0000-0000-000000000002")).Sum);
    }
}
