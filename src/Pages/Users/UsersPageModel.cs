/*
 * Users table page that inherits listing, add, edit and delete handling from the CRUD base, using
 * the user add and update dialogs, and adds an action for setting a user's password.
 */
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Auth;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;
using MudBlazor;

namespace BeldeBex.Client.Pages.Users;

public class UsersPageModel : PageWithCrudTableComponentBase
    <UserDto, GetQuery, CreateCommand, UpdateCommand, IUsersApi, AddUserDialog, UpdateUserDialog>
{
    /// <summary>
    /// Asks for the user's new password and sends it; a cancelled dialog sends nothing.
    /// </summary>
    protected async Task SetUserPassword(UserDto context)
    {
        // The command is pre-filled with the row's id, and the result data is later cast back to
        // this command type.
        var parameters = new DialogParameters { { "Command", new SetUserPasswordCommand { UserId = context.Id } } };
        var dialog = await DialogService.ShowAsync<SetUserPasswordDialog>($"Пароль пользователя {context.UserName}", parameters);
        var result = await dialog.Result;
        if (result.Canceled)
            return;

        await Spinner.Load(() => AuthService.SetUserPassword((SetUserPasswordCommand)result.Data!));
    }
}
