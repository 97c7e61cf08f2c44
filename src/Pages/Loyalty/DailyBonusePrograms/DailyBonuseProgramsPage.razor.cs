/*
 * Lists the daily bonuse programs of one car wash in two ways: a table for the default group, and
 * a table of loyalty groups whose rows each load their own program table. OnInitialized reads the
 * car wash id from the query string. OnInitializedAsync then fetches the current user and the car
 * wash, sets the company filter on the groups query and reloads the groups table. The add and edit
 * methods open dialogs and reload only the affected table, and only when the dialog was not
 * canceled.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.DailyBonusePrograms;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;
using System.Text.Json;
using CarWashesGetQuery = BeldeBex.Common.CQRS.CarWashes.GetQuery;
using LoyaltyGroupsGetQuery = BeldeBex.Common.CQRS.LoyaltyGroups.GetQuery;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;

public class DailyBonuseProgramsPageModel : ComponentBase
{
    /// <summary>
    /// Filled from the URL in OnInitialized and reused to fetch the car wash, so both steps depend
    /// on its Id.
    /// </summary>
    private readonly CarWashesGetQuery _carWashQuery = new();
    private Guid _carWashId;

    [Inject]
    public required IDialogService DialogService { get; set; }

    [Inject]
    public NavigationManager Navigation { get; set; }

    [Inject]
    public required ICarWashesApi CarWashesApi { get; set; }

    [Inject]
    public required ILoyaltyGroupsApi LoyaltyGroupsApi { get; set; }

    [Inject]
    public required IDailyBonuseProgramsApi LoyaltyProgramsApi { get; set; }

    [Inject]
    public required IAuthService AuthService { get; set; }

    [Inject]
    public required ISpinnerService Spinner { get; set; }


    /// <summary>
    /// Holds the unauthorized placeholder until OnInitializedAsync replaces it with the signed-in
    /// user.
    /// </summary>
    protected UserDto CurrentUser = UserDto.UnauthorizedUser;
    private CarWashDto CarWash { get; set; }

    protected PageableCollection<DailyBonuseProgramDto> DefaultBonusePrograms = PageableCollection<DailyBonuseProgramDto>.Empty;
    /// <summary>
    /// Kept as a reference so the add and edit methods for the default group can reload it.
    /// </summary>
    protected MudTable<DailyBonuseProgramDto> DefaultBonuseProgramsTable = new();

    protected PageableCollection<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>> Results = PageableCollection<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>.Empty;
    /// <summary>
    /// The groups table; OnInitializedAsync reloads it explicitly once the company filter is known.
    /// </summary>
    protected MudTable<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>> Table = new();
    /// <summary>
    /// Shared across every Load call, so the CompanyId set at init stays in place for later pages
    /// and sorts.
    /// </summary>
    protected LoyaltyGroupsGetQuery LoyaltyGroupsQuery { get; set; } = new();

    protected override void OnInitialized()
    {
        var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
        _carWashQuery.GetFromQueryString(uri.Query);
        // Id.Value throws when the query string carries no car wash id, so the page cannot start
        // without one.
        _carWashId = _carWashQuery.Id.Value;
    }


    protected override async Task OnInitializedAsync()
    {
        // The user and car wash fetch run under the spinner; the table reload comes after, once
        // CompanyId is set.
        await Spinner.Load(async () =>
        {
            CurrentUser = await AuthService.GetCurrentUser();
            PageableCollection<CarWashDto> carWashes = await CarWashesApi.Get(_carWashQuery);
            // First() throws on an empty list, so an id that matches no car wash stops the page
            // here.
            CarWash = carWashes.Items.First();
            // Setting CompanyId lets Load pass its guard on the reload below.
            LoyaltyGroupsQuery.CompanyId = CarWash.CompanyId;
        });
        await Table.ReloadServerData();
    }

    protected async Task<TableData<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>> Load(TableState ts)
    {
        // The first render's load would ask for every company's groups, and its answer could come
        // after the reload that OnInitializedAsync makes once the company is set.
        if (LoyaltyGroupsQuery.CompanyId == null)
            return new TableData<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>> { Items = [] };
        LoyaltyGroupsQuery.Fill(ts);
        var result = await LoyaltyGroupsApi.GetMapped<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>(LoyaltyGroupsQuery);
        return new TableData<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>() { TotalItems = result.TotalCount, Items = result.Items };
    }

    /// <summary>
    /// Row loader for each group's nested table: programs filtered by the car wash id from the URL
    /// and the group row's id.
    /// </summary>
    protected async Task<TableData<DailyBonuseProgramDto>> LoadItems(TableState ts, CarWashLoyaltyGroupsTable<DailyBonuseProgramDto> context)
    {
        var query = new GetQuery
        {
            CarWashId = _carWashId,
            LoyaltyGroupId = context.Id
        };
        query.Fill(ts);
        var result = await LoyaltyProgramsApi.Get(query);
        return new TableData<DailyBonuseProgramDto>() { TotalItems = result.TotalCount, Items = result.Items };
    }

    /// <summary>
    /// Uses the IsDefaultGroup flag instead of a group id to fetch the default group's programs for
    /// this car wash.
    /// </summary>
    protected async Task<TableData<DailyBonuseProgramDto>> LoadDefaultBonuseItems(TableState ts)
    {
        var query = new GetQuery
        {
            CarWashId = _carWashId,
            IsDefaultGroup = true
        };
        query.Fill(ts);
        var result = await LoyaltyProgramsApi.Get(query);
        return new TableData<DailyBonuseProgramDto>() { TotalItems = result.TotalCount, Items = result.Items };
    }

    protected async Task AddDefaultBonuseProgram()
    {
        // No LoyaltyGroupId is set, which is what marks the new program as belonging to the
        // default group.
        var command = new CreateCommand
        {
            CarWashId = CarWash.Id,
        };

        var parameters = new DialogParameters();
        parameters.Add(nameof(AddDailyBonuseProgramDialog.Command), command);
        var dialog = await DialogService.ShowAsync<AddDailyBonuseProgramDialog>("Добавить бонусную программу для группы по-умолчанию", parameters);
        var result = await dialog.Result;
        // A canceled dialog means nothing was saved, so the reload is skipped.
        if (result.Canceled)
        {
            return;
        }

        await DefaultBonuseProgramsTable.ReloadServerData();
    }

    protected async Task EditDefaultBonuseProgram(DailyBonuseProgramDto itemContext)
    {
        // The dialog gets an UpdateCommand built from the row; the reload below refreshes the row
        // from the server after a save.
        var command = itemContext.Copy<UpdateCommand>();
        var parameters = new DialogParameters { { nameof(UpdateDailyBonuseProgramDialog.Command), command } };
        var dialog = await DialogService.ShowAsync<UpdateDailyBonuseProgramDialog>("Изменить бонусную программу для группы по-умолчанию", parameters);
        var result = await dialog.Result;
        if (result.Canceled)
        {
            return;
        }

        await DefaultBonuseProgramsTable.ReloadServerData();
    }

    protected async Task AddBonuseProgram(CarWashLoyaltyGroupsTable<DailyBonuseProgramDto> context)
    {
        // LoyaltyGroupId comes from the group row, so the new program belongs to that group at
        // this car wash.
        var command = new CreateCommand
        {
            CarWashId = CarWash.Id,
            LoyaltyGroupId = context.Id
        };

        var parameters = new DialogParameters();
        parameters.Add(nameof(AddDailyBonuseProgramDialog.Command), command);
        var dialog = await DialogService.ShowAsync<AddDailyBonuseProgramDialog>($"Добавить бонусную программу для группы {context.Name}", parameters);
        var result = await dialog.Result;
        if (result.Canceled)
        {
            return;
        }

        // context.Table is the group row's own nested table, so only that group's programs are
        // fetched again.
        await context.Table.ReloadServerData();
    }

    protected async Task EditBonuseProgram(CarWashLoyaltyGroupsTable<DailyBonuseProgramDto> context, DailyBonuseProgramDto itemContext)
    {
        var command = itemContext.Copy<UpdateCommand>();
        var parameters = new DialogParameters { { nameof(UpdateDailyBonuseProgramDialog.Command), command } };
        var dialog = await DialogService.ShowAsync<UpdateDailyBonuseProgramDialog>($"Изменить бонусную программу для группы {context.Name}", parameters);
        var result = await dialog.Result;
        if (result.Canceled)
        {
            return;
        }

        // Only the edited group's table reloads; the default-group table and the other groups are
        // left as they are.
        await context.Table.ReloadServerData();
    }
}
