using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Users: read, create, update and delete.
/// </summary>
public interface IUsersApi : IApi<UserDto, GetQuery, CreateCommand, UpdateCommand>;
