/*
 * Daily discount program client at /api/v1/DailyDiscountPrograms. The generic base is typed with
 * the loyalty DTO and the DailyDiscountPrograms commands.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.DailyDiscountPrograms;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

public class DailyDiscountProgramsApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<DailyDiscountProgramDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/DailyDiscountPrograms"), IDailyDiscountProgramsApi;
