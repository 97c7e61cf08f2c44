using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Dto.Sessions;
using BeldeBex.Common.Dto.Users;
using CarWashAdministrators = BeldeBex.Common.CQRS.CarWashAdministrators;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using Companies = BeldeBex.Common.CQRS.Companies;
using CompanyOwners = BeldeBex.Common.CQRS.CompanyOwners;
using CustomerSessions = BeldeBex.Common.CQRS.CustomerSessions;
using DailyBonusePrograms = BeldeBex.Common.CQRS.DailyBonusePrograms;
using DailyDiscountPrograms = BeldeBex.Common.CQRS.DailyDiscountPrograms;
using EncashEvents = BeldeBex.Common.CQRS.EncashEvents;
using LoyaltyGroups = BeldeBex.Common.CQRS.LoyaltyGroups;
using Users = BeldeBex.Common.CQRS.Users;

namespace BeldeBex.Client.Services.Bl;

public interface ICompaniesApi : IApi<CompanyDto, Companies.GetQuery, Companies.CreateCommand, Companies.UpdateCommand>;

public interface ICompanyOwnersApi : IApi<CompanyOwnerDto, CompanyOwners.GetQuery, CompanyOwners.CreateCommand, CompanyOwners.UpdateCommand>;

public interface ICarWashesApi : IApi<CarWashDto, CarWashes.GetQuery, CarWashes.CreateCommand, CarWashes.UpdateCommand>;

public interface ICarWashAdministratorsApi : IApi<CarWashAdministratorDto, CarWashAdministrators.GetQuery,
    CarWashAdministrators.CreateCommand, CarWashAdministrators.UpdateCommand>;

public interface ILoyaltyGroupsApi : IApi<LoyaltyGroupDto, LoyaltyGroups.GetQuery, LoyaltyGroups.CreateCommand, LoyaltyGroups.UpdateCommand>;

public interface IDailyDiscountProgramsApi : IApi<DailyDiscountProgramDto, DailyDiscountPrograms.GetQuery,
    DailyDiscountPrograms.CreateCommand, DailyDiscountPrograms.UpdateCommand>;

public interface IDailyBonuseProgramsApi : IApi<DailyBonuseProgramDto, DailyBonusePrograms.GetQuery,
    DailyBonusePrograms.CreateCommand, DailyBonusePrograms.UpdateCommand>;

public interface IUsersApi : IApi<UserDto, Users.GetQuery, Users.CreateCommand, Users.UpdateCommand>;

public interface IEncashEventsApi : IGetApi<EncashEventDto, EncashEvents.GetQuery>;

public interface ICustomersSessionsApi : IGetApi<SessionTable, CustomerSessions.GetQuery>;

public interface IBalanceRefillsApi : IGetApi<BalanceRefillDto, CustomerSessions.Refills.GetQuery>;

public interface IPurchasesApi : IGetApi<PurchaseDto, CustomerSessions.Purchases.GetQuery>;
