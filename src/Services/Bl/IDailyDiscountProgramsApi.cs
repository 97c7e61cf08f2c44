using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.DailyDiscountPrograms;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

/// <summary>
/// Daily discount programs of a car wash: read, create, update and delete.
/// </summary>
public interface IDailyDiscountProgramsApi : IApi<DailyDiscountProgramDto, GetQuery, CreateCommand, UpdateCommand>;
