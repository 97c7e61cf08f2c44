/*
 * Stores the route shared by all derived clients. `Get` and `GetMapped` hit the same endpoint with
 * the same query and differ only in the type the page is deserialized into.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Client.Services.Base
{
    public abstract class AbstractReadApiClient<TDto, TQuery> : AbstractApiClient, IGetApi<TDto, TQuery>
        where TDto : IEntityDto 
        where TQuery : GetCollectionQueryBase
    {
        /// <summary>
        /// Set once in the constructor. Subclasses build sub-routes by appending to it.
        /// </summary>
        protected readonly string Uri;

        protected AbstractReadApiClient(IWebApiClient client, IAuthService authService, string route) : base(client, authService)
        {
            Uri = route;
        }

        public async Task<PageableCollection<TDto>> Get(TQuery query)
        {
            return await GetCollection<TDto>(Uri, query);
        }

        public async Task<PageableCollection<TResultMappedDto>> GetMapped<TResultMappedDto>(TQuery query)
        {
            return await GetCollection<TResultMappedDto>(Uri, query);
        }
    }
}
