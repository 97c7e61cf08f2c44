/*
 * Read models for companies, car washes, posts and cash collections, with related names such as
 * OwnerName and PostName carried alongside the ids. Post status and system data implement
 * IEntityDto directly, so they have ReceivedAt instead of CreatedAt.
 */
namespace BeldeBex.Common.Dto;

public class CompanyDto : EntityDtoBase
{
    public Guid? OwnerId { get; set; }
    public string OwnerName { get; set; } = "";
    public string CompanyName { get; set; } = "";
    public string Region { get; set; } = "";
    public string City { get; set; } = "";
    public string Address { get; set; } = "";
    public string Inn { get; set; } = "";
    public string Ogrn { get; set; } = "";
    public int NumberOfCustomers { get; set; }
    public decimal CustomersBalance { get; set; }
    public decimal CustomersBonuses { get; set; }
}

public class CarWashDto : EntityDtoBase
{
    public Guid? CompanyId { get; set; }
    public string CompanyName { get; set; } = "";
    public string Name { get; set; } = "";
    public string Region { get; set; } = "";
    public string City { get; set; } = "";
    public string Address { get; set; } = "";
    public TimeSpan UtcOffset { get; set; }
}

/// <summary>
/// Values are implicit, Wash 0 and Vacuum 1; with the Web JSON options enums travel as these
/// numbers, so reordering the members changes what is sent.
/// </summary>
public enum PostType
{
    Wash,
    Vacuum
}

public class PostDto : EntityDtoBase
{
    public Guid CarWashId { get; set; }
    public string Name { get; set; } = "";
    public PostType Type { get; set; }
    public int Code { get; set; }
}

/// <summary>
/// The last status a post reported.
/// </summary>
public class PostStatusDto : IEntityDto
{
    public Guid Id { get; set; }
    public Guid CarWashId { get; set; }
    public string Name { get; set; } = "";
    public DateTime ReceivedAt { get; set; }
}

/// <summary>
/// The last system data a post reported: the installed build and package.
/// </summary>
public class PostSystemDataDto : IEntityDto
{
    public Guid Id { get; set; }
    public Guid CarWashId { get; set; }
    public string Name { get; set; } = "";
    public DateTime ReceivedAt { get; set; }
    public string BuildName { get; set; } = "";
    public string ArtifactName { get; set; } = "";
}

/// <summary>
/// A cash collection at a post.
/// </summary>
public class EncashEventDto : EntityDtoBase
{
    public Guid PostId { get; set; }
    public string PostName { get; set; } = "";
    public DateTime RaisedAt { get; set; }
    public decimal BillsSum { get; set; }
    public decimal CoinsSum { get; set; }
    /// <summary>
    /// The offset travels with each event, next to RaisedAt.
    /// </summary>
    public TimeSpan UtcOffset { get; set; }
}
