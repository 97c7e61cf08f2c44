/*
 * Full user client on `/api/v1/Users`. Read, create, update and delete all come from the generic
 * base class.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Services.Bl
{
    public class UsersApi : AbstractApiClient<UserDto, GetQuery, CreateCommand, UpdateCommand>, IUsersApi
    {
        public UsersApi(IWebApiClient client, IAuthService authService)
            : base(client, authService, "/api/v1/Users")
        {
        }
    }
}
