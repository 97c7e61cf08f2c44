/*
 * Customer client at /api/v1/Customers. The generic base covers the standard query and commands,
 * and RefillBalance adds a PATCH that returns a customer DTO.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

public class CustomersApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<CustomerDto, GetQuery, CreateCommand, UpdateCommand>(client, authService,
    "/api/v1/Customers"), ICustomersApi
{
  private readonly IWebApiClient _client = client;

  public async Task<CustomerDto?> RefillBalance(RefillCommand command)
  {
    // The route is an absolute path and is not built from the base Uri.
    return await Patch<CustomerDto>("/api/v1/Customers/RefillBalance", command);
  }
}
