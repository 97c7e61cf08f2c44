/*
 * Contract for signing in with credentials, getting a JWT, reading the current user and setting a
 * password.
 */
using System.Threading.Tasks;
using BeldeBex.Common.CQRS.Auth;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Interfaces;

public interface IAuthService
{
    Task<UserDto> SignIn(string userName, string password);
    Task<TokenDto> GetJwt(bool isNeedRefresh = true);
    Task<UserDto> GetCurrentUser();
    Task SetUserPassword(SetUserPasswordCommand command);
}
