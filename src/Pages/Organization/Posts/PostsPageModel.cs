/*
 * Lists the posts of one car wash in the shared CRUD table base. Init reads the page's query
 * string into the query, then loads that car wash by Id. The car wash is kept so that every update
 * command and each add dialog is tied to it.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Organization.Posts;

public class PostsPageModel : PageWithCrudTableComponentBase<PostDto, GetQuery, CreateCommand, UpdateCommand, IPostsApi, AddPostDialog, UpdatePostDialog>
{
    private CarWashDto CarWash { get; set; }
    
    [Inject]
    public required NavigationManager Navigation { get; set; }
    
    [Inject]
    public required ICarWashesApi CarWashesApi { get; set; }
    
    protected override async Task Init(GetQuery query)
    {
        Uri uri = Navigation.ToAbsoluteUri(Navigation.Uri);

        query.GetFromQueryString(uri.Query);
        
        PageableCollection<CarWashDto> serverResult =  await CarWashesApi.Get(new BeldeBex.Common.CQRS.CarWashes.GetQuery()
        {
            Id = query.CarWashId,    
            ItemsOnPage = 1,
            Page = 1,
        });
        
        // First throws if the server returns no car wash for the Id, so Init fails instead of
        // leaving CarWash null.
        CarWash = serverResult.Items.First();
    }

    protected override UpdateCommand GetUpdateCommand(PostDto context)
    {
        UpdateCommand command = base.GetUpdateCommand(context);
        
        // Overwrites whatever the base copied from the row, so updates always target the car wash
        // this page was opened for.
        command.CarWashId = CarWash.Id;

        return command;
    }

    protected override DialogParameters AddDialogParameters(DialogParameters parameters)
    {
        // Added under the name CarWash so it binds to the dialog model's CarWash parameter.
        parameters.Add(nameof(CarWash), CarWash);

        return parameters;
    }
}
