using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Query;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using Companies = BeldeBex.Common.CQRS.Companies;
using DailyDiscountPrograms = BeldeBex.Common.CQRS.DailyDiscountPrograms;

namespace BeldeBex.Client.Tests;

public class CommonTests
{
    [Fact]
    public void QueryWrittenToTheAddressIsReadBackWithItsValues()
    {
        var sent = new DailyDiscountPrograms.GetQuery
        {
            CarWashId = Guid.NewGuid(), IsDefaultGroup = true, Page = 3, ItemsOnPage = 25,
            CreatedAtSortDirection = CommonSortDirection.Descending
        };

        var uri = sent.ToQueryString("/api/v1/DailyDiscountPrograms");
        var read = new DailyDiscountPrograms.GetQuery().GetFromQueryString(new Uri("http://host" + uri).Query);

        Assert.Equal(sent.CarWashId, read.CarWashId);
        Assert.True(read.IsDefaultGroup);
        Assert.Null(read.LoyaltyGroupId);
        Assert.Equal((3, 25), (read.Page, read.ItemsOnPage));
        Assert.Equal(CommonSortDirection.Descending, read.CreatedAtSortDirection);
    }

    [Fact]
    public void PageAddressSetsOnlyTheNamedFilterAndSkipsUnreadableValues()
    {
        var id = Guid.NewGuid();

        var query = new CarWashes.GetQuery().GetFromQueryString($"?id={id}&CompanyId=not-a-guid&Unknown=1");

        Assert.Equal(id, query.Id);
        Assert.Null(query.CompanyId);
        Assert.Equal(1, query.Page);
    }

    [Fact]
    public void CopyCarriesTheFieldsAnEditDialogNeeds()
    {
        var row = new CompanyDto
        {
            Id = Guid.NewGuid(), OwnerId = Guid.NewGuid(), CompanyName = "Чистый берег", Region = "Татарстан",
            City = "Казань", Address = "Ленина, 1", Inn = "1655000000", Ogrn = "1021602800000"
        };

        var command = row.Copy<Companies.UpdateCommand>();

        Assert.Equal(row.Id, command.Id);
        Assert.Equal(row.OwnerId, command.OwnerId);
        Assert.Equal((row.CompanyName, row.Region, row.City, row.Address, row.Inn, row.Ogrn),
            (command.CompanyName, command.Region, command.City, command.Address, command.Inn, command.Ogrn));
    }

    [Fact]
    public void TableStateFillsPageSizeAndDateSort()
    {
        var query = new Companies.GetQuery().Fill(new TableState
        {
            Page = 0, PageSize = 10, SortLabel = "CreatedAtSortDirection", SortDirection = SortDirection.Ascending
        });

        Assert.Equal((1, 10), (query.Page, query.ItemsOnPage));
        Assert.Equal(CommonSortDirection.Ascending, query.CreatedAtSortDirection);

        query.Fill(new TableState { Page = 1, PageSize = 10, SortLabel = "Other", SortDirection = SortDirection.Descending });
        Assert.Equal(2, query.Page);
        Assert.Equal(CommonSortDirection.Ascending, query.CreatedAtSortDirection);
    }
}
