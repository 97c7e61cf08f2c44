/*
 * Loyalty group client at /api/v1/LoyaltyGroups. It relies entirely on the generic base typed with
 * the LoyaltyGroups commands.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

public class LoyaltyGroupsApi(IWebApiClient client, IAuthService authService)
 : AbstractApiClient<LoyaltyGroupDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/LoyaltyGroups"), ILoyaltyGroupsApi;
