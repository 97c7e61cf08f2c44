/*
 * Company client at /api/v1/Companies. The generic base is typed with the Companies query, create
 * and update commands.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.Companies;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

public class CompaniesApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<CompanyDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/Companies"), ICompaniesApi;
