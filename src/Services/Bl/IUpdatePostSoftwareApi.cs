/*
 * Paged reads and creation of post software updates, with no update or delete. Two extra Get
 * overloads, selected by query type, list builds and their artifacts as IPageableCollection.
 */
using System.Threading.Tasks;
using BeldeBex.Client.Interfaces;
using BeldeBex.Common.CQRS.UpdatePostSoftware;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.SoftwareUpdates;

namespace BeldeBex.Client.Services.Bl;

public interface IUpdatePostSoftwareApi : IGetApi<PostSoftwareUpdateDto, GetQuery>,
    IAddApi<PostSoftwareUpdateDto, CreateCommand>
{
    Task<IPageableCollection<SoftwareBuildDto>> Get(GetExtraBuildsQuery query);
    Task<IPageableCollection<SoftwareBuildArtifactDto>> Get(GetExtraBuildArtifactsQuery query);
}
