/*
 * Adds creation to the read client. `Create` posts the add command to the base route and returns
 * the created DTO, or default when there is no token or the request fails.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Base
{
    public abstract class AbstractCreateApiClient<TDto, TQuery, TAddCommand> : AbstractReadApiClient<TDto, TQuery>,
        IAddApi<TDto, TAddCommand>
        where TDto : IEntityDto
        where TAddCommand : AddEntityCommandBase
        where TQuery : GetCollectionQueryBase
    {
        protected AbstractCreateApiClient(IWebApiClient client, IAuthService authService, string route) 
            : base(client, authService, route)
        {
        }

        public async Task<TDto> Create(TAddCommand command)
        {
            return await Create<TDto>(Uri, command);
        }
    }
}
