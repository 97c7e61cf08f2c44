/*
 * Read-only client for balance refill records at /api/v1/BalanceRefills, with all querying
 * inherited from AbstractReadApiClient.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CustomerSessions.Refills;
using BeldeBex.Common.Dto.Sessions;

namespace BeldeBex.Client.Services.Bl;

public class BalanceRefillsApi(IWebApiClient client, IAuthService authService)
  : AbstractReadApiClient<BalanceRefillDto, GetQuery>(client, authService, "/api/v1/BalanceRefills"), IBalanceRefillsApi;
