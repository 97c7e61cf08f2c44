/*
 * Covers the companies page: newest-first order and re-sorting by date, the add and edit dialogs
 * with their owner autocomplete, delete confirmation, each row's links and the required-name
 * check. Most tests sign in, render the page and wait for the seed company before acting.
 * SearchOwners first waits for the picker's owner list to load, since a search over an unloaded
 * list returns nothing and would look like a failed match.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.Companies;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto.Users;
using Companies = BeldeBex.Common.CQRS.Companies;

namespace BeldeBex.Client.Tests;

public class CompaniesTests : AppTest
{
    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        var page = RenderPage<CompaniesPage>("/CompaniesPage");
        page.WaitForAssertion(() => Assert.Contains("Чистый берег", page.Markup));
        return page;
    }

    private static IRenderedComponent<MudAutocomplete<CompanyOwnerDto>> OwnerPicker(IRenderedComponent<MainLayout> page)
        => page.FindComponent<MudAutocomplete<CompanyOwnerDto>>();

    /// <summary>
    /// The owner names the dialog's picker offers for the typed text, once its owners have loaded.
    /// </summary>
    private static List<string> SearchOwners(IRenderedComponent<MainLayout> page, string text)
    {
        page.WaitForAssertion(() => Assert.NotEmpty(OwnerPicker(page).Instance.SearchFunc!("", default).Result));
        return OwnerPicker(page).Instance.SearchFunc!(text, default).Result.Select(o => o.Name).ToList();
    }

    [Fact]
    public async Task ListsNewestFirstAndTheDateHeaderResorts()
    {
        await SignIn();
        // The second company is created through the API before rendering, so the page's first load
        // already holds both.
        await Services.GetRequiredService<ICompaniesApi>().Create(new Companies.CreateCommand { CompanyName = "Новая", Address = "Кремлёвская, 1" });
        var page = RenderPage<CompaniesPage>("/CompaniesPage");
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        // The newer company comes first.
        Assert.Contains("Новая", Rows(page)[0]);

        // The date header's sort label is clicked twice, and after the second click the older seed
        // company leads.
        page.Find("th .mud-table-sort-label").Click();
        page.Find("th .mud-table-sort-label").Click();

        page.WaitForAssertion(() => Assert.Contains("Чистый берег", Rows(page)[0]));
    }

    [Fact]
    public async Task AddDialogStoresTheCompanyWithItsOwner()
    {
        var page = await OpenPage();
        Click(page, "Создать");

        // A lowercase prefix still finds the owner, so the match ignores letter case.
        Assert.Equal(["ИП Петров"], SearchOwners(page, "ип"));
        await page.InvokeAsync(() => OwnerPicker(page).Instance.ValueChanged.InvokeAsync(OwnerPicker(page).Instance.SearchFunc!("ИП", default).Result.Single()));
        // Inputs are taken by position: 1 is the company name and 4 the address.
        page.FindAll(".mud-dialog input")[1].Change("Мой Дом");
        page.FindAll(".mud-dialog input")[4].Change("Пушкина, 5");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains(Rows(page), r => r.Contains("ИП Петров Мой Дом") && r.Contains("Пушкина, 5")));
        // A successful save also closes the dialog.
        Assert.Empty(page.FindAll(".mud-dialog"));
    }

    [Fact]
    public async Task OwnerPickerMatchesANamePrefixOrAnAddressPart()
    {
        var page = await OpenPage();
        Click(page, "Создать");

        // A part of the address matches, a surname alone is not a name prefix and matches nothing,
        // and an empty search returns the only owner.
        Assert.Equal(["ИП Петров"], SearchOwners(page, "баумана"));
        Assert.Empty(SearchOwners(page, "Петров"));
        Assert.Single(SearchOwners(page, ""));
    }

    [Fact]
    public async Task EditDialogOpensWithTheRowAndItsOwnerAndSaves()
    {
        var page = await OpenPage();
        ClickRow(page, 0);

        page.WaitForAssertion(() => Assert.Equal("ИП Петров", OwnerPicker(page).Instance.Value?.Name));
        // The edit dialog is filled from the row, with the company name in input 1.
        Assert.Equal("Чистый берег", page.FindAll(".mud-dialog input")[1].GetAttribute("value"));
        page.FindAll(".mud-dialog input")[1].Change("Чистый берег 2");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains("ИП Петров Чистый берег 2", Rows(page)[0]));
    }

    [Fact]
    public async Task DeleteAsksAndOnlyYesRemovesTheRow()
    {
        var page = await OpenPage();
        // Button 1 of the first row opens the delete confirmation, and Cancel leaves the row in
        // place.
        ClickRow(page, 1);
        Click(page, "Отмена");
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        Assert.Single(Rows(page));

        ClickRow(page, 1);
        // Only "Да" confirms, after which the sole company is gone and no rows remain.
        Click(page, "Да");

        page.WaitForAssertion(() => Assert.Empty(Rows(page)));
    }

    [Fact]
    public async Task RowLinksToTheCompanysLoyaltyGroupsAndCustomers()
    {
        var page = await OpenPage();

        Assert.Equal(["/LoyaltyGroupsPage?CompanyId=30000000-0000-0000-0000-000000000001", "/CustomersPage?CompanyId=30000000-0000-0000-0000-000000000001"],
            page.FindAll("tbody tr a").Select(a => a.GetAttribute("href")));
    }

    [Fact]
    public async Task CompanyWithoutANameIsNotSent()
    {
        var page = await OpenPage();
        Click(page, "Создать");

        // Submits with the name left empty.
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains("Укажите название", page.Find(".mud-dialog").TextContent));
        // The count is still one, so no create request reached the API.
        Assert.Equal(1, (await Services.GetRequiredService<ICompaniesApi>().Get(new Companies.GetQuery())).TotalCount);
    }
}
