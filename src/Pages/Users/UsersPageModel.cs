using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Pages.Users;

/// <summary>
/// Users page. The generic arguments choose the query, the commands, the API and the two dialogs
/// that Add and Update open.
/// </summary>
public class UsersPageModel : PageWithCrudTableComponentBase
    <UserDto, GetQuery, CreateCommand, UpdateCommand, IUsersApi, AddUserDialog, UpdateUserDialog>
{
    protected Task SetUserPassword(UserDto context)
    {
        return Task.CompletedTask;
    }
}
