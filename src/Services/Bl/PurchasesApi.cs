/*
 * Read-only client for purchase records at /api/v1/Purchases, built on AbstractReadApiClient.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CustomerSessions.Purchases;
using BeldeBex.Common.Dto.Sessions;

namespace BeldeBex.Client.Services.Bl;

public class PurchasesApi(IWebApiClient client, IAuthService authService)
  : AbstractReadApiClient<PurchaseDto, GetQuery>(client, authService, "/api/v1/Purchases"), IPurchasesApi;
