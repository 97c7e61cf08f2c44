/*
 * Read-only client at /api/v1/CustomerSessions that returns rows as the client-side SessionTable
 * model instead of a shared DTO.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CustomerSessions;

namespace BeldeBex.Client.Services.Bl;

public class CustomersSessionsApi(IWebApiClient client, IAuthService authService)
  : AbstractReadApiClient<SessionTable, GetQuery>(client, authService,
    "/api/v1/CustomerSessions"), ICustomersSessionsApi;
