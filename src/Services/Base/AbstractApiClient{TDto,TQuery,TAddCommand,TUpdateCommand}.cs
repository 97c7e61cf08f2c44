/*
 * Tops the generic client chain by adding update and delete by id to create and read. Every call
 * targets the single route the derived client passes to the constructor.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Base
{
    public abstract class AbstractApiClient<TDto, TQuery, TAddCommand, TUpdateCommand> : AbstractCreateApiClient<TDto, TQuery, TAddCommand>,
        IApiClient<TDto, TQuery, TAddCommand, TUpdateCommand>
        where TDto : IEntityDto
        where TAddCommand : AddEntityCommandBase
        where TUpdateCommand : UpdateEntityCommandBase
        where TQuery : GetCollectionQueryBase
    {
        protected AbstractApiClient(IWebApiClient client, IAuthService authService, string route) : base(client, authService, route)
        {
        }

        /// <summary>
        /// Returns false when no token is available or the request fails.
        /// </summary>
        public async Task<bool> Delete(Guid id)
        {
            return await Delete(Uri, id);
        }

        /// <summary>
        /// Sends the command as a PATCH to the base route and returns the updated DTO, or default
        /// on failure.
        /// </summary>
        public async Task<TDto> Update(TUpdateCommand command)
        {
            return await Update<TDto>(Uri, command);
        }
    }
}
