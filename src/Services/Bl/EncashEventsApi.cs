/*
 * Read-only client for encashment events at /api/v1/EncashEvents, inheriting its querying from
 * AbstractReadApiClient.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.EncashEvents;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

public class EncashEventsApi(IWebApiClient client, IAuthService authService)
  : AbstractReadApiClient<EncashEventDto, GetQuery>(client, authService, "/api/v1/EncashEvents"), IEncashEventsApi;
