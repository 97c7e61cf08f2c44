using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.EncashEvents;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Cash collection events, read only.
/// </summary>
public interface IEncashEventsApi : IGetApi<EncashEventDto, GetQuery>;
