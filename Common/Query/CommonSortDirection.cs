namespace BeldeBex.Common.Query;

/// <summary>
/// Sort direction sent in collection queries.
/// </summary>
public enum CommonSortDirection
{
    Ascending,
    Descending
}
