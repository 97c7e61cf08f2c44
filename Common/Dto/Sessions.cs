/*
 * Read models for a customer's session at a post and for the top-ups and purchases within it, each
 * linked to the session by SessionId.
 */
namespace BeldeBex.Common.Dto.Sessions;

/// <summary>
/// A customer's session at a post with its sums.
/// </summary>
public class SessionDto : EntityDtoBase
{
    public Guid CustomerId { get; set; }
    public string CustomerName { get; set; } = "";
    public Guid PostId { get; set; }
    public string PostName { get; set; } = "";
    public TimeSpan Duration { get; set; }
    public decimal RefillsSum { get; set; }
    public decimal PurchasesSum { get; set; }
    public decimal StartCustomerBalance { get; set; }
    public decimal StartCustomerBonuses { get; set; }
    public decimal ResultCustomerBalance { get; set; }
    public decimal ResultCustomerBonuses { get; set; }
    /// <summary>
    /// Nullable, unlike CreatedAt, so a session row can have no close time.
    /// </summary>
    public DateTime? ClosedAt { get; set; }
}

public class BalanceRefillDto : EntityDtoBase
{
    public Guid SessionId { get; set; }
    public DateTime RaisedAt { get; set; }
    public decimal Sum { get; set; }
}

public class PurchaseDto : EntityDtoBase
{
    public Guid SessionId { get; set; }
    public DateTime RaisedAt { get; set; }
    /// <summary>
    /// Mode is free text, not an enum.
    /// </summary>
    public string Mode { get; set; } = "";
    public TimeSpan Duration { get; set; }
    public decimal Sum { get; set; }
}
