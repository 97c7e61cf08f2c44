using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Car washes: read, create, update and delete.
/// </summary>
public interface ICarWashesApi : IApi<CarWashDto, GetQuery, CreateCommand, UpdateCommand>;
