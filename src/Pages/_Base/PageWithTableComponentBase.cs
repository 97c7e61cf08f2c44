/*
 * Base for pages that show entities in a server-paged MudTable. On initialization it loads the
 * current user, lets derived pages adjust the query in Init, then asks the table to reload, which
 * calls Load. Load writes the table's state into the shared Query, fetches one page from the API
 * and keeps it in Results.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Pages._Base;

public class PageWithTableComponentBase<TDto, TGet, TApi> : ComponentBase
    where TDto : EntityDtoBase
    where TGet : GetCollectionQueryBase
    where TApi : IGetApi<TDto, TGet>
{
    [Inject]
    public required IDialogService DialogService { get; set; }

    [Inject]
    public required IAuthService AuthService { get; set; }

    [Inject]
    public required TApi Api { get; set; }

    [Inject]
    public required ISpinnerService Spinner { get; set; }

    protected UserDto CurrentUser = UserDto.UnauthorizedUser;
    /// <summary>
    /// One Query object serves the whole page lifetime, so values set in Init carry into every
    /// later load.
    /// </summary>
    protected TGet Query = Activator.CreateInstance<TGet>();
    protected PageableCollection<TDto> Results = PageableCollection<TDto>.Empty;
    protected MudTable<TDto> Table = new();

    protected override async Task OnInitializedAsync()
    {
        var user = await Spinner.Load(AuthService.GetCurrentUser);
        CurrentUser = user;

        await Init(Query);
        await Table.ReloadServerData();
    }

    protected virtual Task Init(TGet query)
    {
        return Task.CompletedTask;
    }

    protected virtual async Task<TableData<TDto>> Load(TableState ts)
    {
        // Table paging state is written into the same Query object, so earlier values remain
        // unless Fill replaces them.
        Query.Fill(ts);

        Results = await Api.Get(Query);
        return Results.ToTable();
    }
}
