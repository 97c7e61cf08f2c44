/*
 * Drives the loyalty pages end to end. Each test signs in, renders a page by its address and waits
 * until the page and its tables have finished loading. It then acts through dialogs and table
 * rows. It checks both the rendered rows and what the API returns afterwards. Group tests work on
 * a company's list of groups. Program tests work on a car wash page, where the default group's
 * programs sit in the first card and an expanded group's programs sit in a nested table of the
 * second card.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;
using BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;
using BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto.Loyalty;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using Companies = BeldeBex.Common.CQRS.Companies;
using DailyBonusePrograms = BeldeBex.Common.CQRS.DailyBonusePrograms;
using DailyDiscountPrograms = BeldeBex.Common.CQRS.DailyDiscountPrograms;
using LoyaltyGroups = BeldeBex.Common.CQRS.LoyaltyGroups;

namespace BeldeBex.Client.Tests;

public class LoyaltyTests : AppTest
{
    /// <summary>
    /// The company whose page starts with exactly one group; groups created from its page must be
    /// stored with this id.
    /// </summary>
    private static readonly Guid CompanyId = Guid.Parse("30000000-0000-0000-0000-000000000001");
    /// <summary>
    /// The group the company starts with, shown as Постоянные; programs are attached to it to test
    /// that they stay apart from the default group.
    /// </summary>
    private static readonly Guid GroupId = Guid.Parse("60000000-0000-0000-0000-000000000001");
    /// <summary>
    /// Kept as text because it is spliced into page addresses, and parsed to a Guid where an API
    /// command needs it.
    /// </summary>
    private const string CarWashId = "40000000-0000-0000-0000-000000000001";

    /// <summary>
    /// The page once no table is loading and it shows that many rows.
    /// </summary>
    private async Task<IRenderedComponent<MainLayout>> Open<TPage>(string address, int rows, string loaded) where TPage : Microsoft.AspNetCore.Components.IComponent
    {
        await SignIn();
        var page = RenderPage<TPage>(address);
        // WaitForLoaded gets the name of the page's parent record, Company or CarWash, before the
        // table itself is checked.
        WaitForLoaded<TPage>(page, loaded);
        // Retried until no table shows its loading bar and the row count equals rows, for example
        // 1 for the company's single group.
        page.WaitForAssertion(() =>
        {
            Assert.Empty(page.FindAll(".mud-table-loading-progress"));
            Assert.Equal(rows, Rows(page).Count);
        });
        return page;
    }

    /// <summary>
    /// The rows of the default group's table and of the expanded group's table.
    /// </summary>
    private static (List<string> Default, List<string> Group) ProgramTables(IRenderedComponent<MainLayout> page)
    {
        // Inside WaitForAssertion, the indexing below throws and is retried until both cards have
        // rendered.
        var cards = page.FindAll(".mud-card");
        // The group card is read two tbody levels deep, so only the programs inside the expanded
        // group count, not the group rows around them.
        return (cards[0].QuerySelectorAll("tbody tr").Select(Text).ToList(),
            cards[1].QuerySelectorAll("tbody tbody tr").Select(Text).ToList());
    }

    /// <summary>
    /// Reads every discount program through the API, so checks see what was stored rather than what
    /// the page shows.
    /// </summary>
    private async Task<List<DailyDiscountProgramDto>> DiscountPrograms()
        => (await Services.GetRequiredService<IDailyDiscountProgramsApi>().Get(new DailyDiscountPrograms.GetQuery())).Items.ToList();

    /// <summary>
    /// Covers a group's whole life on the company page. The new group is listed first and stored
    /// with the page's company id, and the rename shows in the top row. Two header clicks bring
    /// Постоянные back to the top, and a confirmed delete leaves one group.
    /// </summary>
    [Fact]
    public async Task GroupsOfTheCompanyAreListedAddedEditedAndDeleted()
    {
        var page = await Open<LoyaltyGroupsPage>($"/LoyaltyGroupsPage?CompanyId={CompanyId}", 1, "Company");
        Assert.Equal($"{GroupId} Постоянные Больше 10 моек 01.11.2026 13:00:00", Rows(page)[0]);

        // The dialog's first input is the name; it is set inside the retry because the dialog
        // appears only after a render.
        Click(page, "Создать");
        page.WaitForAssertion(() => page.FindAll(".mud-dialog input")[0].Change("VIP"));
        page.Find(".mud-dialog form").Submit();
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        var api = Services.GetRequiredService<ILoyaltyGroupsApi>();
        // Proves the group was stored under the company id given in the page address.
        Assert.Equal(CompanyId, (await api.Get(new LoyaltyGroups.GetQuery())).Items.Single(g => g.Name == "VIP").CompanyId);

        // The new group is row 0, so this opens it for editing with its name already filled in.
        ClickRow(page, 0);
        page.WaitForAssertion(() => Assert.Equal("VIP", page.Find(".mud-dialog input").GetAttribute("value")));
        page.Find(".mud-dialog input").Change("VIP+");
        page.Find(".mud-dialog form").Submit();
        page.WaitForAssertion(() => Assert.Contains(" VIP+ ", Rows(page)[0]));

        page.Find("th .mud-table-sort-label").Click();
        page.Find("th .mud-table-sort-label").Click();
        page.WaitForAssertion(() => Assert.Contains(" Постоянные ", Rows(page)[0]));

        // After the re-sort, row 1 is the renamed group, and confirming with Да removes it.
        ClickRow(page, 1);
        Click(page, "Да");
        page.WaitForAssertion(() => Assert.Single(Rows(page)));
    }

    /// <summary>
    /// Creates a discount program for the group through the API before the page opens, then expands
    /// the group row. The group's nested table must hold only that program, while the default card
    /// keeps its own single one.
    /// </summary>
    [Fact]
    public async Task DefaultGroupProgramsStayApartFromAGroupsPrograms()
    {
        await SignIn();
        await Services.GetRequiredService<IDailyDiscountProgramsApi>().Create(new DailyDiscountPrograms.CreateCommand
            { CarWashId = Guid.Parse(CarWashId), LoyaltyGroupId = GroupId, Percent = 15, IsAroundTheClock = true, IsEnabled = true });
        var page = await Open<DailyDiscountProgramsPage>($"/DailyDiscountProgramsPage?Id={CarWashId}", 2, "CarWash");

        // Single throws until exactly one row mentions the group, so the click on its first cell
        // is retried until the table is filled.
        page.WaitForAssertion(() => page.FindAll("tbody tr").Single(r => r.TextContent.Contains("Постоянные")).QuerySelector("td")!.Click());

        page.WaitForAssertion(() => Assert.Single(ProgramTables(page).Group));
        Assert.Equal(["10 06:00 10:00"], ProgramTables(page).Default);
        // Group rows read percent, Круглосуточно for around the clock, and Да for enabled,
        // matching the program created above.
        Assert.Equal("15 Круглосуточно Да", ProgramTables(page).Group[0]);
    }

    /// <summary>
    /// Builds a second company with two groups and a car wash of its own. Both program pages for
    /// that car wash must show just those groups, with the later-created Новая first. Two header
    /// clicks must then put Своя on top.
    /// </summary>
    [Fact]
    public async Task ProgramPagesListOnlyTheGroupsOfTheCarWashsCompanyAndSortThemByCreation()
    {
        await SignIn();
        var company = await Services.GetRequiredService<ICompaniesApi>().Create(new Companies.CreateCommand
            { OwnerId = Guid.Parse("20000000-0000-0000-0000-000000000001"), CompanyName = "Вторая", Address = "Пушкина, 5" });
        await Services.GetRequiredService<ILoyaltyGroupsApi>().Create(new LoyaltyGroups.CreateCommand { CompanyId = company.Id, Name = "Своя" });
        await Services.GetRequiredService<ILoyaltyGroupsApi>().Create(new LoyaltyGroups.CreateCommand { CompanyId = company.Id, Name = "Новая" });
        var carWash = await Services.GetRequiredService<ICarWashesApi>().Create(new CarWashes.CreateCommand
            { CompanyId = company.Id, Name = "Мойка на Пушкина", Address = "Пушкина, 7" });

        // Two rows means the first company's group is not listed for this car wash.
        var discounts = await Open<DailyDiscountProgramsPage>($"/DailyDiscountProgramsPage?Id={carWash.Id}", 2, "CarWash");
        Assert.Contains(" Новая ", Rows(discounts)[0]);
        discounts.Find("th .mud-table-sort-label").Click();
        discounts.Find("th .mud-table-sort-label").Click();
        discounts.WaitForAssertion(() => Assert.Contains(" Своя ", Rows(discounts)[0]));
        // Open signs in again and renders a fresh page; the bonus page must apply the same filter
        // and order.
        var bonuses = await Open<DailyBonuseProgramsPage>($"/DailyBonuseProgramsPage?Id={carWash.Id}", 2, "CarWash");
        Assert.Contains(" Новая ", Rows(bonuses)[0]);
        bonuses.Find("th .mud-table-sort-label").Click();
        bonuses.Find("th .mud-table-sort-label").Click();
        bonuses.WaitForAssertion(() => Assert.Contains(" Своя ", Rows(bonuses)[0]));
    }

    /// <summary>
    /// Adds a program through the group card's button with 150 percent and the checkbox ticked. It
    /// must appear only in the group table and be stored at 100 percent, enabled and around the
    /// clock.
    /// </summary>
    [Fact]
    public async Task NewDiscountProgramIsEnabledInItsOwnTableOnlyAndHeldAt100Percent()
    {
        var page = await Open<DailyDiscountProgramsPage>($"/DailyDiscountProgramsPage?Id={CarWashId}", 2, "CarWash");
        page.WaitForAssertion(() => page.FindAll("tbody tr").Single(r => r.TextContent.Contains("Постоянные")).QuerySelector("td")!.Click());
        // Two add buttons mean the group's nested table is open; the last one belongs to the group
        // card.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("button").Count(b => b.TextContent.Contains("Добавить"))));

        page.WaitForAssertion(() => page.FindAll("button").Last(b => b.TextContent.Contains("Добавить")).Click());
        page.WaitForAssertion(() => page.Find(".mud-dialog input").Change("150"));
        page.Find(".mud-dialog input[type=checkbox]").Change(true);
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Single(ProgramTables(page).Group));
        Assert.Single(ProgramTables(page).Default);
        // Single also proves that exactly one program was created for this group.
        var added = (await DiscountPrograms()).Single(p => p.LoyaltyGroupId == GroupId);
        Assert.Equal((100m, true, true), (added.Percent, added.IsEnabled, added.IsAroundTheClock));
    }

    /// <summary>
    /// Edits the default group's program from its row button. The enabled switch is the first input
    /// and the percent, 10, the second. Saving 20 with the switch off must show in the row and be
    /// stored as disabled.
    /// </summary>
    [Fact]
    public async Task DiscountEditDialogSavesTheProgramWithItsEnabledSwitch()
    {
        var page = await Open<DailyDiscountProgramsPage>($"/DailyDiscountProgramsPage?Id={CarWashId}", 2, "CarWash");
        page.WaitForAssertion(() => page.FindAll(".mud-card")[0].QuerySelector("tbody tr button")!.Click());

        page.WaitForAssertion(() => Assert.Equal("10", page.FindAll(".mud-dialog input")[1].GetAttribute("value")));
        page.FindAll(".mud-dialog input")[0].Change(false);
        page.FindAll(".mud-dialog input")[1].Change("20");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal(["20 06:00 10:00"], ProgramTables(page).Default));
        // Exactly one discount program exists in all, the one just edited.
        Assert.False((await DiscountPrograms()).Single().IsEnabled);
    }

    /// <summary>
    /// The page starts with one row, and the first Добавить button adds to the default group.
    /// </summary>
    [Fact]
    public async Task BonusProgramsAreAddedToTheDefaultGroupAndEdited()
    {
        var page = await Open<DailyBonuseProgramsPage>($"/DailyBonuseProgramsPage?Id={CarWashId}", 1, "CarWash");
        page.WaitForAssertion(() => page.FindAll("button").First(b => b.TextContent.Contains("Добавить")).Click());
        // In the add dialog, index 0 is the threshold, 1 the sum, 3 the time and the last input
        // the valid days. The edit dialog puts the enabled switch first, so there the threshold is
        // index 1.
        page.WaitForAssertion(() => page.FindAll(".mud-dialog input")[0].Change("500"));
        page.FindAll(".mud-dialog input")[1].Change("50");
        page.FindAll(".mud-dialog input")[3].Change("06:00");
        page.FindAll(".mud-dialog input").Last().Change("7");
        page.Find(".mud-dialog form").Submit();
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        // Threshold, sum, time, valid days, then Да because a new program is enabled.
        Assert.Equal("500 50 06:00 7 Да", Rows(page)[0]);

        ClickRow(page, 0);
        page.WaitForAssertion(() => Assert.Equal("500", page.FindAll(".mud-dialog input")[1].GetAttribute("value")));
        page.FindAll(".mud-dialog input")[0].Change(false);
        page.FindAll(".mud-dialog input")[1].Change("600");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal("600 50 06:00 7 Нет", Rows(page)[0]));
        // IsDefaultGroup limits the query to the default group's programs, where exactly one must
        // exist.
        var bonus = (await Services.GetRequiredService<IDailyBonuseProgramsApi>().Get(new DailyBonusePrograms.GetQuery { IsDefaultGroup = true })).Items.Single();
        Assert.Equal((600m, 50m, 7, false), (bonus.Threshold, bonus.Sum, bonus.ValidDays, bonus.IsEnabled));
    }
}
