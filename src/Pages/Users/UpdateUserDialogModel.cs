/*
 * Binds the edit-dialog base to user DTOs, the update command and the users API, adding a password
 * flag.
 */
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Pages.Users;

public class UpdateUserDialogModel : UpdateDialogComponentBase<UserDto, UpdateCommand, IUsersApi>
{
    protected bool IsNeedSetPassword { get; set; }
}
