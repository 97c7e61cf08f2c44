/*
 * Daily bonus program client at /api/v1/DailyBonusePrograms. The generic base is typed with the
 * loyalty DTO and the DailyBonusePrograms commands.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.DailyBonusePrograms;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Services.Bl;

public class DailyBonuseProgramsApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<DailyBonuseProgramDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/DailyBonusePrograms"), IDailyBonuseProgramsApi;
