using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Loyalty groups of a company: read, create, update and delete.
/// </summary>
public interface ILoyaltyGroupsApi : IApi<LoyaltyGroupDto, GetQuery, CreateCommand, UpdateCommand>;
