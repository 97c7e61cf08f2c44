/*
 * Dialog model for creating a post under a given car wash: it copies the CarWash parameter's Id
 * into the create command before the base dialog initializes.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Pages.Organization.Posts;

public class AddPostDialogModel : AddDialogComponentBase<PostDto, CreateCommand, IPostsApi>
{
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }

    [Parameter]
    public required CarWashDto CarWash { get; set; }
    
    protected override void OnInitialized()
    {
        Command.CarWashId = CarWash.Id;
        
        base.OnInitialized();
    }
}
