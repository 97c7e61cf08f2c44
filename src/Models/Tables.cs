using System.Text.Json.Serialization;
using MudBlazor;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Dto.Sessions;

namespace BeldeBex.Client.Models;

/// <summary>
/// A session row that can expand into tables of its top-ups and purchases.
/// </summary>
public class SessionTable : SessionDto
{
    [JsonIgnore] public bool IsShowDetails { get; set; }
    public IEnumerable<BalanceRefillDto> Refills { get; set; } = [];
    public IEnumerable<PurchaseDto> Purchases { get; set; } = [];
    [JsonIgnore] public MudTable<BalanceRefillDto> RefillsTable { get; set; } = new();
    [JsonIgnore] public MudTable<PurchaseDto> PurchasesTable { get; set; } = new();
}

/// <summary>
/// A car wash row that can expand into tables of its posts' status and system data.
/// </summary>
public class CarWashPostsTable : CarWashDto
{
    [JsonIgnore] public bool IsShowPosts { get; set; }
    [JsonIgnore] public MudTable<PostStatusDto> Table { get; set; } = new();
    [JsonIgnore] public MudTable<PostSystemDataDto> SystemDataTable { get; set; } = new();
}

/// <summary>
/// A loyalty group row that can expand into a table of its programs.
/// </summary>
public class CarWashLoyaltyGroupsTable<T> : LoyaltyGroupDto
{
    [JsonIgnore] public bool IsShowPrograms { get; set; }
    public IEnumerable<T> Items { get; set; } = [];
    [JsonIgnore] public MudTable<T> Table { get; set; } = new();
}
