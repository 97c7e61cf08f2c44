/*
 * Shows a paged list of car washes, newest first; each row has tables of its posts' status and
 * system data, loaded per car wash. A 30-second timer loop started on init reloads the status
 * tables of shown rows, and any navigation stops it for good. The restart and update actions open
 * a dialog for one post and reload the status table unless it is canceled.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Models;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Query;
using System.Net.Http.Json;
using BeldeBex.Client.Extensions;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

public class CarWashesStatusPageModel : ComponentBase
{
    [Inject]
    public required IDialogService DialogService { get; set; }

    [Inject]
    public required IAuthService AuthService { get; set; }

    [Inject]
    public required ICarWashesApi CarWashesApi { get; set; }

    [Inject]
    public required IPostsApi PostsApi { get; set; }

    [Inject]
    public NavigationManager Navigation { get; set; }

    protected UserDto CurrentUser = UserDto.UnauthorizedUser;
    /// <summary>
    /// This starts empty, so the loop finds no rows before the first Load. Each Load replaces it,
    /// and the loop reads the current value on every tick.
    /// </summary>
    protected PageableCollection<CarWashPostsTable> CarWashes =
        PageableCollection<CarWashPostsTable>.Empty;

    protected MudTable<CarWashPostsTable> CarWashesTable = new();
    protected readonly BeldeBex.Common.CQRS.CarWashes.GetQuery CarWashesQuery = new();
    private readonly PeriodicTimer _refreshPostsTimer = new (TimeSpan.FromSeconds(30));
    private readonly CancellationTokenSource _cts = new();
    
    private async Task Cycle() {
        // The loop ends when _cts is canceled or the timer is disposed, and both happen only in
        // Navigation_LocationChanged. The reloads inside it are awaited one after another.
        while (await _refreshPostsTimer.WaitForNextTickAsync(_cts.Token)) {
            // Only the status Table of rows with IsShowPosts is reloaded here; in this class only
            // RefreshPostsSystemData reloads SystemDataTable.
            foreach (var item in CarWashes.Items.Where(e => e.IsShowPosts)) {
                await item.Table.ReloadServerData();
            }
        }
    }
    
    /// <summary>
    /// Subscribes to navigation before anything else. Cycle is started without being awaited, so
    /// initialization finishes while the loop runs.
    /// </summary>
    protected override async Task OnInitializedAsync() {
        Navigation.LocationChanged += Navigation_LocationChanged;
        CurrentUser = await AuthService.GetCurrentUser();
        Cycle();
    }

    /// <summary>
    /// Any navigation cancels the token and disposes the timer, so the periodic refresh stops and
    /// cannot be restarted on this instance; the handler then lets go of the page.
    /// </summary>
    private void Navigation_LocationChanged(object? sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e) {
        _cts.Cancel();
        _refreshPostsTimer.Dispose();
        Navigation.LocationChanged -= Navigation_LocationChanged;
    }

    /// <summary>
    /// Fill copies paging from the table state, and the CreatedAt descending sort is set after it,
    /// so that sort holds on every load. The result is kept in CarWashes for the loop.
    /// </summary>
    protected async Task<TableData<CarWashPostsTable>> Load(TableState ts) {
        CarWashesQuery.Fill(ts);
        CarWashesQuery.CreatedAtSortDirection = CommonSortDirection.Descending;
        CarWashes = await CarWashesApi.GetMapped<CarWashPostsTable>(CarWashesQuery);
        return new TableData<CarWashPostsTable>() { TotalItems = CarWashes.TotalCount, Items = CarWashes.Items };
    }

    /// <summary>
    /// Builds a fresh query filtered by this row's Id and takes its paging from the table state.
    /// Only the returned page is then sorted by ReceivedAt, oldest first.
    /// </summary>
    protected async Task<TableData<PostStatusDto>> LoadItems(TableState ts, CarWashPostsTable context) {
        var query = new GetStatusQuery() { CarWashId = context.Id };
        query.Fill(ts);
        var result = await PostsApi.Get(query);
        return new TableData<PostStatusDto>() { TotalItems = result.TotalCount, Items = result.Items.OrderBy( c=> c.ReceivedAt) };
    }

    protected async Task<TableData<PostSystemDataDto>> LoadSystemDataItems(TableState ts, CarWashPostsTable context) {
        var query = new GetSystemDataQuery() { CarWashId = context.Id };
        query.Fill(ts);
        var result = await PostsApi.Get(query);
        return new TableData<PostSystemDataDto>() { TotalItems = result.TotalCount, Items = result.Items.OrderBy(c => c.ReceivedAt) };
    }

    protected async Task RefreshPosts(CarWashPostsTable context) {
        await context.Table.ReloadServerData();
    }
    
    protected async Task RefreshPostsSystemData(CarWashPostsTable context) {
        await context.SystemDataTable.ReloadServerData();
    }
    
    /// <summary>
    /// The post goes to the dialog as its Post parameter. A canceled dialog changes nothing;
    /// otherwise the row's status table reloads.
    /// </summary>
    protected async Task RestartPost(CarWashPostsTable carWashContext, PostStatusDto itemsContext) {
        var parameters = new DialogParameters
        {
            { nameof(RestartPostDialog.Post), itemsContext }
        };

        var title = $"Перезагрузка программы поста {itemsContext.Name}";
        var dialog = await DialogService.ShowAsync<RestartPostDialog>(title, parameters);
        var result = await dialog.Result;
        if (result.Canceled) {
            return;
        };
        
        await carWashContext.Table.ReloadServerData();
    }
    
    /// <summary>
    /// On confirmation this reloads the row's status Table, the same table RestartPost reloads, not
    /// SystemDataTable.
    /// </summary>
    protected async Task UpdatePostSoftware(CarWashPostsTable carWashContext, PostSystemDataDto itemsContext) {
        var parameters = new DialogParameters
        {
            { nameof(UpdatePostSoftwareDialog.Post), itemsContext }
        };

        var title = $"Обновление программы поста {itemsContext.Name}";
        var dialog = await DialogService.ShowAsync<UpdatePostSoftwareDialog>(title, parameters);
        var result = await dialog.Result;
        if (result.Canceled) {
            return;
        };
        
        await carWashContext.Table.ReloadServerData();
    }
}
