/*
 * CRUD table page for car washes that fills the list query from the current URL's query string
 * before the base class initializes.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Extensions;
using BeldeBex.Client.Extensions;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

public class CarWashesPageModel : PageWithCrudTableComponentBase<CarWashDto, GetQuery, CreateCommand, UpdateCommand, ICarWashesApi, AddCarWashDialog, UpdateCarWashDialog>
{
    [Inject]
    public NavigationManager Navigation { get; set; }
    protected override Task Init(GetQuery query) {
        var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
        // This must come before base.Init, so that the first load already uses the link's filters.
        query.GetFromQueryString(uri.Query);
        return base.Init(query);
    }
}
