/*
 * Post client at /api/v1/Posts. Beyond the generic base, it reads post status and system data as
 * pageable collections from subroutes of the base Uri, and it sends restart commands. The
 * argument's query type decides which Get overload runs.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

public class PostsApi(IWebApiClient client, IAuthService authService)
  : AbstractApiClient<PostDto, GetQuery, CreateCommand, UpdateCommand>(client, authService,
      "/api/v1/Posts"),
    IPostsApi
{
  public async Task<IPageableCollection<PostStatusDto>?> Get(GetStatusQuery query)
  {
    var uri = Uri + "/Status";
    
    return await GetCollection<PostStatusDto>(uri, query);
  }
  
  public async Task<IPageableCollection<PostSystemDataDto>?> Get(GetSystemDataQuery query)
  {
    var uri = Uri + "/SystemData";
    
    return await GetCollection<PostSystemDataDto>(uri, query);
  }
  
  public async Task<bool> Restart(PostRestartCommand command)
  {
    var uri = Uri + "/Restart";

    // Restart is sent through the base Create call to the /Restart subroute and returns Create's
    // bool result.
    return await Create(uri, command);
  }
}
