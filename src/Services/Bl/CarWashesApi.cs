/*
 * Car wash client at /api/v1/CarWashes. All behaviour comes from the generic base, typed with the
 * CarWashes query and commands.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

public class CarWashesApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<CarWashDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/CarWashes"), ICarWashesApi;
