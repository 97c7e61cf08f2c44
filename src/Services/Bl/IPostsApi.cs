/*
 * Post contract that combines the shared CRUD interfaces with status and system-data reads and a
 * restart command reporting a bool.
 */
using System.Threading.Tasks;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.Posts;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Services.Bl;

public interface IPostsApi : IApi<PostDto, GetQuery, CreateCommand, UpdateCommand>, IGetApi<PostDto, GetQuery>,
    IAddApi<PostDto, CreateCommand>, IUpdateApi<PostDto, UpdateCommand>
{
    /// <summary>
    /// These overloads differ from the inherited Get by query type and return IPageableCollection
    /// rather than PageableCollection.
    /// </summary>
    Task<IPageableCollection<PostStatusDto>> Get(GetStatusQuery query);
    Task<IPageableCollection<PostSystemDataDto>> Get(GetSystemDataQuery query);
    Task<bool> Restart(PostRestartCommand command);
}
