using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Companies;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Companies: read, create, update and delete.
/// </summary>
public interface ICompaniesApi : IApi<CompanyDto, GetQuery, CreateCommand, UpdateCommand>;
