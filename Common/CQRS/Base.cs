using BeldeBex.Common.Query;

namespace BeldeBex.Common.CQRS.Base;

/// <summary>
/// Paging and date sorting shared by every collection query. Page is 1-based; ItemsOnPage 0 means all items.
/// </summary>
public abstract class GetCollectionQueryBase
{
    public int Page { get; set; } = 1;
    public int ItemsOnPage { get; set; }
    public CommonSortDirection? CreatedAtSortDirection { get; set; }
}

public abstract class AddEntityCommandBase
{
}

public abstract class UpdateEntityCommandBase
{
    public Guid Id { get; set; }
}
