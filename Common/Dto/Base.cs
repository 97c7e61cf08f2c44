using System.Text.Json;
using System.Text.Json.Serialization;

namespace BeldeBex.Common.Dto;

public interface IEntityDto
{
    Guid Id { get; }
}

public abstract class EntityDtoBase : IEntityDto
{
    public Guid Id { get; set; }
    public DateTime CreatedAt { get; set; }
}

public interface IPageableCollection<T>
{
    IEnumerable<T> Items { get; }
    int TotalCount { get; }
}

/// <summary>
/// One page of a collection and the count of all items that match the query.
/// </summary>
public class PageableCollection<T> : IPageableCollection<T>
{
    public IEnumerable<T> Items { get; set; } = [];
    public int TotalCount { get; set; }

    public static PageableCollection<T> Empty => new();
}

/// <summary>
/// The problem-details body of a failed API response; "errors" and other extensions land in Extensions.
/// </summary>
public class ProblemDetailsDto
{
    public string? Type { get; set; }
    public string? Title { get; set; }
    public int? Status { get; set; }
    public string? Detail { get; set; }
    public string TraceId { get; set; } = "";

    [JsonExtensionData]
    public IDictionary<string, object> Extensions { get; set; } = new Dictionary<string, object>();
}
