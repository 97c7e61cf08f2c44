/*
 * Company owner client at /api/v1/CompanyOwners. It adds nothing beyond the generic base, which
 * uses the CompanyOwners command types.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CompanyOwners;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

public class CompanyOwnersApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<CompanyOwnerDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/CompanyOwners"), ICompanyOwnersApi;
