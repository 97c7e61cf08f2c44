/*
 * Base for clients that call authorized endpoints. Each helper first asks the auth service for a
 * JWT, which may refresh an expired one. If no token comes back, the helper returns an empty
 * collection, default or false without sending anything. Otherwise it forwards to the web API
 * client with the token. Failures inside the web client surface the same way, so a caller cannot
 * tell "not signed in" from "request failed" by the result alone.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Services.Base
{
    public abstract class AbstractApiClient
    {
        private readonly IWebApiClient _client;
        private readonly IAuthService _authService;

        protected AbstractApiClient(IWebApiClient client, IAuthService authService)
        {
            _client = client;
            _authService = authService;
        }

        protected async Task<PageableCollection<T>> GetCollection<T>(string uri, object query)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                // Returns the empty collection rather than null, so callers can iterate the result
                // unconditionally.
                return PageableCollection<T>.Empty;
            }
            return await _client.GetCollection<T>(uri, query, token.Jwt);
        }

        protected async Task<T> Get<T>(string uri, Object query)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                // For reference types `default` is null, so callers must check for it.
                return default;
            }
            return await _client.Get<T>(uri,query, token.Jwt);
        }

        protected async Task<T> Create<T>(string uri, object content)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                return default;
            }
            return await _client.Post<T>(content, uri, token.Jwt);
        }

        protected async Task<bool> Create(string uri, object content)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                return false;
            }
            return await _client.Post(content, uri, token.Jwt);
        }

        /// <summary>
        /// Sends a PATCH, exactly like `Patch&lt;T&gt;` below; both exist side by side.
        /// </summary>
        protected async Task<T> Update<T>(string uri, object content)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                return default;
            }
            return await _client.Patch<T>(content, uri, token.Jwt); 
        }

        protected async Task<T> Patch<T>(string uri, object content)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                return default;
            }
            return await _client.Patch<T>(content, uri, token.Jwt);
        }

        protected async Task<bool> Delete(string uri, Guid id)
        {
            var token = await _authService.GetJwt();
            if (token is null)
            {
                return false;
            }
            // The id travels as an anonymous object `{ id }` serialized into the request content.
            var del = new { id };
            return await _client.Delete(del, uri, token.Jwt);
        }
    }
}
