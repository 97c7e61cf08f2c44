/*
 * Keeps the signed-in user's token in browser local storage and hands it to API callers. `SignIn`
 * posts credentials and stores the returned token. `GetJwt` reads the token back and returns it
 * while unexpired. Once it has expired, `GetJwt` trades the stored refresh id for a new token, and
 * sends the browser to login if that fails. A one-slot semaphore lets only one `SignIn` or
 * `GetJwt` run at a time, so concurrent callers don't refresh together. `GetCurrentUser` reads
 * storage without taking it.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Auth;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Services.Auth
{
    public class AuthService : IAuthService
    {
        public const string JwtKey = "Jwt";
        private const string RefreshKey = "Refresh";
        private readonly IWebApiClient _client;
        private readonly ILocalStorageService _localStorage;
        private readonly NavigationManager _navigation;
        /// <summary>
        /// Initial and maximum count of 1: at most one holder at a time.
        /// </summary>
        private readonly SemaphoreSlim _authSemaphore = new(1, 1);

        public AuthService(IWebApiClient client, ILocalStorageService localStorage, NavigationManager navigation)
        {
            _client = client;
            _localStorage = localStorage;
            _navigation = navigation;
        }

        public async Task<UserDto?> SignIn(string userName, string password)
        {
            try
            {
                await _authSemaphore.WaitAsync();
                var command = new SignInCommand() { UserName = userName, Password = password };
                var uri = "/api/v1/Authorization/SignIn";
                var result = await _client.Post<TokenDto?>(command, uri);
                if (result is null)
                {
                    return null;
                }
                // Stores the whole `TokenDto`, including expiry, refresh id and user, under
                // `JwtKey`.
                await _localStorage.SetItemAsync(JwtKey, result);
                return result.User;
            }
            finally
            {
                _authSemaphore.Release();
            }
        }

        public async Task<TokenDto?> GetJwt(bool isNeedRefresh = true)
        {
            try
            {
                await _authSemaphore.WaitAsync();
                var token = await _localStorage.GetItemAsync<TokenDto?>(JwtKey);
                if (token is null)
                {
                    return null;
                }

                // Compares against local time. An expired token is never returned when
                // `isNeedRefresh` is true.
                if (token.Expires > DateTime.Now)
                {
                    return token;
                }

                // With `isNeedRefresh` false, an expired token yields null without contacting the
                // server.
                if (!isNeedRefresh)
                {
                    return null;
                }
                // Runs while `GetJwt` still holds the semaphore, so `RefreshJwt` must not wait on
                // it itself.
                token = await RefreshJwt(token.RefreshTokenId);
                if (token is null)
                {
                    _navigation.NavigateTo("login");
                }
            
                return token;
            }
            finally
            {
                _authSemaphore.Release();
            }
        }

        /// <summary>
        /// Posts the refresh id and overwrites the stored token with the result. A failed refresh
        /// leaves the old expired token in storage.
        /// </summary>
        private async Task<TokenDto?> RefreshJwt(Guid refreshToken)
        {
            var command = new RefreshJwtCommand(refreshToken);
            var uri = "/api/v1/Authorization/Refresh";
            var result = await _client.Post<TokenDto?>(command, uri);
            if (result is null)
            {
                return null;
            }

            await _localStorage.SetItemAsync(JwtKey, result);
            return result;
        }

        public async Task<UserDto> GetCurrentUser()
        {
            var token = await _localStorage.GetItemAsync<TokenDto?>(JwtKey);
            // Falls back to `UserDto.UnauthorizedUser` when nothing is stored. An expired token
            // still yields its user.
            return token is null ? UserDto.UnauthorizedUser : token.User;
        }

        public async Task SetUserPassword(SetUserPasswordCommand command)
        {
            var uri = "/api/v1/Authorization/SetPassword";
            // The success flag returned by `Post` is discarded.
            await _client.Post(command, uri);
        }
    }
}
