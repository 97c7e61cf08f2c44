using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.DailyBonusePrograms;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Daily bonus programs of a car wash: read, create, update and delete.
/// </summary>
public interface IDailyBonuseProgramsApi : IApi<DailyBonuseProgramDto, GetQuery, CreateCommand, UpdateCommand>;
