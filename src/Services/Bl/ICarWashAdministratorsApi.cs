using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.CarWashAdministrators;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Car wash administrators: read, create, update and delete.
/// </summary>
public interface ICarWashAdministratorsApi : IApi<CarWashAdministratorDto, GetQuery, CreateCommand, UpdateCommand>;
