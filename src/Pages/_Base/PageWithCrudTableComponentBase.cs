/*
 * Adds add, edit and delete flows to the table page base: each opens a MudBlazor dialog, waits for
 * its result and reloads the table unless the dialog was cancelled. Generic constraints tie the
 * dialog types to the page's DTO, commands and API, so the add and update dialogs make the API
 * calls and the page only refreshes. Delete confirms through DeleteEntityDialog and then calls the
 * API itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Extensions;
using System.Net.Http.Json;

namespace BeldeBex.Client.Pages._Base;

public abstract class PageWithCrudTableComponentBase<TDto, TGet, TAdd, TUpdate, TApi, TAddDialog, TUpdateDialog>
    : PageWithTableComponentBase<TDto, TGet, TApi>
    where TDto : EntityDtoBase
    where TGet : GetCollectionQueryBase
    where TAdd : AddEntityCommandBase
    where TUpdate : UpdateEntityCommandBase
    where TApi : IApi<TDto, TGet, TAdd, TUpdate>
    where TAddDialog : AddDialogComponentBase<TDto, TAdd, TApi>
    where TUpdateDialog : UpdateDialogComponentBase<TDto, TUpdate, TApi>
{
    protected override async Task OnInitializedAsync()
    {
        var user = await Spinner.Load(AuthService.GetCurrentUser);
        CurrentUser = user;

        await Init(Query);
        await Table.ReloadServerData();
    }

    protected async Task Add(string title)
    {
        var parameters = new DialogParameters();
        parameters = AddDialogParameters(parameters);

        var dialog = await DialogService.ShowAsync<TAddDialog>(title, parameters);
        var result = await dialog.Result;
        if (result.Canceled)
            return;

        await Table.ReloadServerData();
    }

    protected async Task Update(string title, TDto context)
    {
        var command = GetUpdateCommand(context);

        // Passed under the name Command so it binds to the update dialog's Command parameter.
        var parameters = new DialogParameters() { { "Command", command } };

        var dialog = await DialogService.ShowAsync<TUpdateDialog>(title, parameters);
        var result = await dialog.Result;
        if (result.Canceled)
            return;

        await Table.ReloadServerData();
    }

    protected async Task Delete(TDto context)
    {
        var dialog = await DialogService.ShowAsync<DeleteEntityDialog>();
        var result = await dialog.Result;
        if (result.Canceled)
            return;

        // The row's id is taken from the DTO passed in by the table row.
        await Api.Delete(context.Id);
        await Table.ReloadServerData();
    }

    protected virtual TUpdate GetUpdateCommand(TDto context)
    {
        // Builds the update command with the Copy extension on the row DTO; derived pages can
        // override this when the command needs more than a copy.
        return context.Copy<TUpdate>();
    }

    /// <summary>
    /// Hook for derived pages to add parameters for the add dialog; by default nothing is added.
    /// </summary>
    protected virtual DialogParameters AddDialogParameters(DialogParameters parameters)
    {
        return parameters;
    }
}
