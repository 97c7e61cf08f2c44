using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.CustomerSessions.Purchases;
using BeldeBex.Common.Dto.Sessions;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Purchases of a session, read only.
/// </summary>
public interface IPurchasesApi : IGetApi<PurchaseDto, GetQuery>;
