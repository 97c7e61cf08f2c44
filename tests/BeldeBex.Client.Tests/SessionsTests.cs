/*
 * Checks the customer sessions and cash collection pages against fixed data. It covers one session
 * with its amounts and duration, its expanded list of top-ups and purchases, and a top-up made
 * from the row. It also checks the order of cash collections by date.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.CustomerSessions;
using BeldeBex.Client.Pages.Organization.EncashEvents;
using BeldeBex.Client.Services.Bl;
using Customers = BeldeBex.Common.CQRS.Customers;

namespace BeldeBex.Client.Tests;

public class SessionsTests : AppTest
{
    private static readonly Guid CustomerId = Guid.Parse("70000000-0000-0000-0000-000000000001");

    private async Task<IRenderedComponent<MainLayout>> OpenSessions()
    {
        await SignIn();
        var page = RenderPage<CustomerSessionsPage>("/CustomerSessionsPage");
        // Single also waits until the table has its one session row.
        page.WaitForAssertion(() => Assert.Single(Rows(page)));
        return page;
    }

    [Fact]
    public async Task ListsSessionsWithTheirSumsAndMinutesAndSeconds()
    {
        var page = await OpenSessions();

        // 07:30 is the time from the 18:00:00 start to the 18:07:30 end, 7 minutes 30 seconds. The
        // 100 and 200 match the nested top-up of 100 and the purchases of 120 plus 80.
        Assert.Equal("a0000000-0000-0000-0000-000000000001 01.12.2026 18:00:00 Пост 1 07:30 100 200 Олег Козлов 600.00₽/40.00Б 500.00₽/40.00Б 01.12.2026 18:07:30",
            Rows(page)[0]);
    }

    [Fact]
    public async Task ExpandedSessionShowsOnlyItsOwnTopUpsAndPurchases()
    {
        await SignIn();
        // A top-up made outside the session through the API, which the expanded session must not
        // list.
        await Services.GetRequiredService<ICustomersApi>().RefillBalance(new Customers.RefillCommand { Id = CustomerId, Sum = 50 });
        var page = await OpenSessions();

        // Clicking the session row's first cell opens its nested table.
        page.WaitForAssertion(() => page.Find("tbody tr td").Click());

        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll("tbody tbody tr").Count));
        Assert.Equal(["b0000000-0000-0000-0000-000000000001 01.12.2026 18:00:10 100",
                "c0000000-0000-0000-0000-000000000001 01.12.2026 18:01:00 Пена 03:00 120.00",
                "c0000000-0000-0000-0000-000000000002 01.12.2026 18:04:00 Вода 03:20 80.00"],
            page.FindAll("tbody tbody tr").Select(r => Text(r)));
    }

    [Fact]
    public async Task TopUpButtonTopsUpTheSessionsCustomer()
    {
        var page = await OpenSessions();
        // The session row's last button opens the top-up dialog.
        page.WaitForAssertion(() => page.FindAll("tbody tr button").Last().Click());

        page.WaitForAssertion(() => page.Find(".mud-dialog input").Change("100"));
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        var customer = (await Services.GetRequiredService<ICustomersApi>().Get(new Customers.GetQuery { Id = CustomerId })).Items.Single();
        // 600 after the 100 top-up shows the dialog's sum went to this session's customer.
        Assert.Equal(600m, customer.Sum);
    }

    [Fact]
    public async Task CashCollectionsListNewestFirstAndTheDateHeaderResorts()
    {
        await SignIn();
        var page = RenderPage<EncashEventsPage>("/EncashEventsPage");
        page.WaitForAssertion(() => Assert.Equal(["d0000000-0000-0000-0000-000000000002 06.12.2026 20:00:00 Пост 2 3800 150 03:00",
            "d0000000-0000-0000-0000-000000000001 05.12.2026 20:00:00 Пост 1 4500 320 03:00"], Rows(page)));

        // Two clicks on the date header reverse the newest-first order, so the older collection
        // comes first.
        page.Find("th .mud-table-sort-label").Click();
        page.Find("th .mud-table-sort-label").Click();

        page.WaitForAssertion(() => Assert.StartsWith("d0000000-0000-0000-0000-000000000001", Rows(page)[0]));
    }
}
