using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.CustomerSessions.Refills;
using BeldeBex.Common.Dto.Sessions;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Balance top-ups of a session, read only.
/// </summary>
public interface IBalanceRefillsApi : IGetApi<BalanceRefillDto, GetQuery>;
