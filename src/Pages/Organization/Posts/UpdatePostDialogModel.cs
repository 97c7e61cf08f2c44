/*
 * Update dialog model for posts that adds a required CarWash parameter on top of the base update
 * dialog.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Pages.Organization.Posts;

public class UpdatePostDialogModel: UpdateDialogComponentBase<PostDto, UpdateCommand, IPostsApi>
{
    [Parameter]
    public required CarWashDto CarWash { get; set; }
}
