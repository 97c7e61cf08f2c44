/*
 * Binds the add-dialog base to user DTOs, the user create command and the users API.
 */
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Pages.Users;

public class AddUserDialogModel : AddDialogComponentBase<UserDto, CreateCommand, IUsersApi>
{

}
