using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Common.CQRS.CustomerSessions;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Customer sessions, read only, as rows of the client's SessionTable.
/// </summary>
public interface ICustomersSessionsApi : IGetApi<SessionTable, GetQuery>;
