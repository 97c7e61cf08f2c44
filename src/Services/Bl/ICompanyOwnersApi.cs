using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.CompanyOwners;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Company owners: read, create, update and delete.
/// </summary>
public interface ICompanyOwnersApi : IApi<CompanyOwnerDto, GetQuery, CreateCommand, UpdateCommand>;
