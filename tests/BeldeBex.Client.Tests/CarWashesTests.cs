/*
 * Exercises the car-wash list page: its row text, the add and edit dialogs with their company
 * autocomplete and time-zone select, and each row's links. CompaniesFound calls the autocomplete's
 * SearchFunc directly and blocks on Result, which counts matches without opening the dropdown.
 * Stored reads the saved car washes back through the API, to check what a dialog actually sent.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.CarWashes;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;

namespace BeldeBex.Client.Tests;

public class CarWashesTests : AppTest
{
    /// <summary>
    /// The seed car wash id as text, used to build the expected hrefs.
    /// </summary>
    private const string CarWashId = "40000000-0000-0000-0000-000000000001";

    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        var page = RenderPage<CarWashesPage>("/CarWashesPage");
        page.WaitForAssertion(() => Assert.Contains("Мойка на Баумана", page.Markup));
        return page;
    }

    private static IRenderedComponent<MudAutocomplete<CompanyDto>> CompanyPicker(IRenderedComponent<MainLayout> page)
        => page.FindComponent<MudAutocomplete<CompanyDto>>();

    /// <summary>
    /// Passes a default cancellation token, and Result blocks until the search finishes.
    /// </summary>
    private static int CompaniesFound(IRenderedComponent<MainLayout> page, string text)
        => CompanyPicker(page).Instance.SearchFunc!(text, default).Result.Count();

    private async Task<List<CarWashDto>> Stored()
        => (await Services.GetRequiredService<ICarWashesApi>().Get(new CarWashes.GetQuery())).Items.ToList();

    [Fact]
    public async Task ListsCarWashesWithTheirCompanyAndPlace()
    {
        var page = await OpenPage();

        // Text joins the cells with single spaces: name, company, region, city, address, then the
        // date.
        Assert.StartsWith("Мойка на Баумана Чистый берег Татарстан Казань ул. Баумана, 12 01.11.2026", Rows(page).Single());
    }

    [Fact]
    public async Task AddDialogStoresTheCarWashOfThePickedCompanyInTheBrowsersZone()
    {
        var page = await OpenPage();
        Click(page, "Создать");
        // Waits until the picker has loaded its companies, which is when an empty search returns
        // the single seed company; no conversion error is shown before a pick.
        page.WaitForAssertion(() => Assert.Equal(1, CompaniesFound(page, "")));
        Assert.False(CompanyPicker(page).Instance.Converter.SetError);

        await page.InvokeAsync(() => CompanyPicker(page).Instance.ValueChanged.InvokeAsync(CompanyPicker(page).Instance.SearchFunc!("Чист", default).Result.Single()));
        // The dialog's inputs are addressed by position (2 is the name, 5 is the address), so
        // adding a field to the dialog shifts these indexes.
        page.FindAll(".mud-dialog input")[2].Change("Мойка на Пушкина");
        page.FindAll(".mud-dialog input")[5].Change("Пушкина, 7");
        page.Find(".mud-dialog form").Submit();

        // The new car wash is expected as the first row.
        page.WaitForAssertion(() => Assert.StartsWith("Мойка на Пушкина Чистый берег Пушкина, 7", Rows(page)[0]));
        var added = (await Stored()).Single(w => w.Name == "Мойка на Пушкина");
        // No zone was chosen, so the stored offset equals the test machine's local base offset.
        Assert.Equal(TimeZoneInfo.Local.BaseUtcOffset, added.UtcOffset);
        Assert.Equal(Guid.Parse("30000000-0000-0000-0000-000000000001"), added.CompanyId);
    }

    [Fact]
    public async Task CompanyPickerMatchesNameOrCityPrefixOrAddressPart()
    {
        var page = await OpenPage();
        Click(page, "Создать");
        page.WaitForAssertion(() => Assert.Equal(1, CompaniesFound(page, "")));

        // The name prefix matches in any letter case, as do the city prefix and a part of the
        // address; "берег" lies inside the name but is not its prefix, so it finds nothing.
        Assert.Equal([1, 1, 1, 0], new[] { "чист", "Каз", "Баумана", "берег" }.Select(t => CompaniesFound(page, t)));
    }

    [Fact]
    public async Task EditDialogKeepsTheCompanyAndSaves()
    {
        var page = await OpenPage();
        ClickRow(page, 0);
        page.WaitForAssertion(() => Assert.Equal("Чистый берег", CompanyPicker(page).Instance.Value?.CompanyName));
        // No zone is preselected, and the empty select shows no conversion error.
        Assert.False(page.FindComponent<MudSelect<TimeZoneInfo>>().Instance.Converter.SetError);

        page.FindAll(".mud-dialog input")[2].Change("Мойка на Баумана 2");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.StartsWith("Мойка на Баумана 2 Чистый берег", Rows(page)[0]));
        // Saving with the empty zone select leaves the stored offset at three hours.
        Assert.Equal(TimeSpan.FromHours(3), (await Stored()).Single().UtcOffset);
    }

    [Fact]
    public async Task RowLinksToThePagesThatNeedItsId()
    {
        var page = await OpenPage();

        // The links appear in this order within the row, each carrying the car wash id.
        Assert.Equal([$"/PostsPage?CarWashId={CarWashId}", $"/DailyDiscountProgramsPage?Id={CarWashId}", $"/DailyBonuseProgramsPage?Id={CarWashId}"],
            page.FindAll("tbody tr a").Select(a => a.GetAttribute("href")));
    }
}
