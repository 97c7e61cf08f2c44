/*
 * Lists a car wash's daily discount programs in two places: a table for the default group, and a
 * table of the company's loyalty groups in which each group row carries its own programs table.
 * OnInitialized reads the car wash id from the query string. OnInitializedAsync then loads the
 * current user and the car wash, sets the company filter, and reloads the group table. Load,
 * LoadItems and LoadDefaultDiscountItems turn each table's state into an API query. The add and
 * edit methods open a dialog with a create or update command and reload the affected table unless
 * the dialog is canceled.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using LoyaltyGroups = BeldeBex.Common.CQRS.LoyaltyGroups;
using DailyDiscountPrograms = BeldeBex.Common.CQRS.DailyDiscountPrograms;

public class DailyDiscountProgramsPageModel : ComponentBase
{
    /// <summary>
    /// Set synchronously in OnInitialized, so it is usable before the asynchronous car wash load
    /// has finished.
    /// </summary>
    private Guid _carWashId;

    [Inject] public required IDialogService DialogService { get; set; }
    [Inject] public NavigationManager Navigation { get; set; } = default!;
    [Inject] public required ICarWashesApi CarWashesApi { get; set; }
    [Inject] public required ILoyaltyGroupsApi LoyaltyGroupsApi { get; set; }
    [Inject] public required IDailyDiscountProgramsApi LoyaltyProgramsApi { get; set; }
    [Inject] public required IAuthService AuthService { get; set; }
    [Inject] public required ISpinnerService Spinner { get; set; }

    /// <summary>
    /// Stays unset until OnInitializedAsync loads it, so any method reading CarWash.Id needs that
    /// load to have finished.
    /// </summary>
    private CarWashDto CarWash { get; set; }

    protected UserDto CurrentUser = UserDto.UnauthorizedUser;

    protected PageableCollection<DailyDiscountProgramDto> DefaultDiscountPrograms =
        PageableCollection<DailyDiscountProgramDto>.Empty;

    protected MudTable<DailyDiscountProgramDto> DefaultDiscountProgramsTable = new();

    protected PageableCollection<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>> Results =
        PageableCollection<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>>.Empty;

    protected MudTable<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>> Table = new();

    protected LoyaltyGroups.GetQuery LoyaltyGroupsQuery { get; set; } = new();
    private readonly CarWashes.GetQuery _carWashQuery = new();

    protected override void OnInitialized()
    {
        var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
        _carWashQuery.GetFromQueryString(uri.Query);
        // The page requires an Id in the query string. Without one, Value throws during
        // initialization.
        _carWashId = _carWashQuery.Id!.Value;
    }

    protected override async Task OnInitializedAsync()
    {
        await Spinner.Load(async () =>
        {
            CurrentUser = await AuthService.GetCurrentUser();
            var carWashResult = await CarWashesApi.Get(_carWashQuery);
            // The query filters by id, so the first item is taken as the car wash. An empty result
            // makes First throw.
            CarWash = carWashResult.Items.First();
            // Setting the company is what lets Load pass its guard. The reload below then fetches
            // only this company's groups.
            LoyaltyGroupsQuery.CompanyId = CarWash.CompanyId;
        });
        await Table.ReloadServerData();
    }

    protected async Task<TableData<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>>> Load(TableState ts)
    {
        // The first render's load would ask for every company's groups, and its answer could come
        // after the reload that OnInitializedAsync makes once the company is set.
        if (LoyaltyGroupsQuery.CompanyId == null)
            return new TableData<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>> { Items = [] };
        LoyaltyGroupsQuery.Fill(ts);
        var result = await LoyaltyGroupsApi.GetMapped<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>>(
            LoyaltyGroupsQuery);

        return new TableData<CarWashLoyaltyGroupsTable<DailyDiscountProgramDto>>
            { TotalItems = result.TotalCount, Items = result.Items };
    }

    protected async Task<TableData<DailyDiscountProgramDto>> LoadItems(TableState ts,
        CarWashLoyaltyGroupsTable<DailyDiscountProgramDto> context)
    {
        // A group row's programs are filtered by both the car wash and that row's group id.
        var query = new DailyDiscountPrograms.GetQuery
        {
            CarWashId = CarWash.Id,
            LoyaltyGroupId = context.Id
        };
        query.Fill(ts);

        var collection = await LoyaltyProgramsApi.Get(query);
        return new TableData<DailyDiscountProgramDto>
            { TotalItems = collection.TotalCount, Items = collection.Items };
    }

    protected async Task<TableData<DailyDiscountProgramDto>> LoadDefaultDiscountItems(TableState ts)
    {
        // Uses _carWashId rather than CarWash.Id, so this table can load before the car wash has
        // been fetched.
        var query = new DailyDiscountPrograms.GetQuery
        {
            CarWashId = _carWashId,
            IsDefaultGroup = true
        };
        query.Fill(ts);

        var collection = await LoyaltyProgramsApi.Get(query);
        return new TableData<DailyDiscountProgramDto>
            { TotalItems = collection.TotalCount, Items = collection.Items };
    }

    protected async Task AddDefaultDiscountProgram()
    {
        // LoyaltyGroupId is left unset here, unlike in AddDiscountProgram. This call serves the
        // default group table.
        var cmd = new DailyDiscountPrograms.CreateCommand { CarWashId = CarWash.Id };
        // The key "Command" must match the dialog's Command parameter name, or the dialog does not
        // receive the command.
        var parameters = new DialogParameters { { "Command", cmd } };
        var result = await (await DialogService
            .ShowAsync<AddDailyDiscountProgramDialog>("Добавить скидочную программу для группы по-умолчанию",
                parameters))
            .Result;
        // Only an explicit cancellation skips the reload. A null result does not match the
        // pattern, so the table reloads anyway.
        if (result is { Canceled: true }) return;
        await DefaultDiscountProgramsTable.ReloadServerData();
    }

    protected async Task EditDefaultDiscountProgram(DailyDiscountProgramDto itemContext)
    {
        // The update command is filled from the row's DTO, so the dialog opens with the program's
        // current values.
        var cmd = itemContext.Copy<DailyDiscountPrograms.UpdateCommand>();
        var parameters = new DialogParameters { { "Command", cmd } };
        var result = await (await DialogService
            .ShowAsync<UpdateDailyDiscountProgramDialog>(
                "Изменить скидочную программу для группы по-умолчанию", parameters))
            .Result;
        if (result is { Canceled: true }) return;
        await DefaultDiscountProgramsTable.ReloadServerData();
    }

    protected async Task AddDiscountProgram(CarWashLoyaltyGroupsTable<DailyDiscountProgramDto> context)
    {
        var cmd = new DailyDiscountPrograms.CreateCommand { CarWashId = CarWash.Id, LoyaltyGroupId = context.Id };
        var parameters = new DialogParameters { { "Command", cmd } };
        var result = await (await DialogService
            .ShowAsync<AddDailyDiscountProgramDialog>("Добавить скидочную программу для группы " + context.Name,
                parameters))
            .Result;
        if (result is { Canceled: true }) return;
        // Reloads only this group's nested programs table. The list of groups is left as it is.
        await context.Table.ReloadServerData();
    }

    protected async Task EditDiscountProgram(CarWashLoyaltyGroupsTable<DailyDiscountProgramDto> context,
        DailyDiscountProgramDto itemContext)
    {
        var cmd = itemContext.Copy<DailyDiscountPrograms.UpdateCommand>();
        var parameters = new DialogParameters { { "Command", cmd } };
        var result = await (await DialogService
            .ShowAsync<UpdateDailyDiscountProgramDialog>("Изменить скидочную программу для группы " + context.Name,
                parameters))
            .Result;
        if (result is { Canceled: true }) return;
        // As with adding, any outcome other than a cancellation refreshes just this group's
        // programs.
        await context.Table.ReloadServerData();
    }
}
