/*
 * Checks Fill, which copies a MudBlazor TableState into a query. The zero-based table page becomes
 * a one-based query page, and the page size goes to ItemsOnPage. Only the "CreatedAtSortDirection"
 * label sets the date sort.
 */
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Common.Query;
using Companies = BeldeBex.Common.CQRS.Companies;

namespace BeldeBex.Client.Tests;

public class CommonTests
{
    [Fact]
    public void TableStateFillsPageSizeAndDateSort()
    {
        var query = new Companies.GetQuery().Fill(new TableState
        {
            Page = 0, PageSize = 10, SortLabel = "CreatedAtSortDirection", SortDirection = SortDirection.Ascending
        });

        Assert.Equal((1, 10), (query.Page, query.ItemsOnPage));
        Assert.Equal(CommonSortDirection.Ascending, query.CreatedAtSortDirection);

        // An unknown sort label leaves the earlier date sort as it was while the page still moves,
        // here 1 to 2.
        query.Fill(new TableState { Page = 1, PageSize = 10, SortLabel = "Other", SortDirection = SortDirection.Descending });
        Assert.Equal(2, query.Page);
        Assert.Equal(CommonSortDirection.Ascending, query.CreatedAtSortDirection);
    }
}
