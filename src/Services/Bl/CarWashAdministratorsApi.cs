/*
 * Client for car wash administrator accounts at /api/v1/CarWashAdministrators. The generic base
 * takes its query, create and update command types from the CarWashAdministrators namespace.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.CarWashAdministrators;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Services.Bl;

public class CarWashAdministratorsApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<CarWashAdministratorDto, GetQuery, CreateCommand, UpdateCommand>(client, authService, "/api/v1/CarWashAdministrators"), ICarWashAdministratorsApi;
