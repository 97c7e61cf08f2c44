/*
 * Create-and-read client on the update route. Two extra collection reads target sub-routes, going
 * through the same token check and empty-collection fallback.
 */
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Services.Base;
using BeldeBex.Common.CQRS.UpdatePostSoftware;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.SoftwareUpdates;

namespace BeldeBex.Client.Services.Bl
{
    public class UpdatePostSoftwareApi : AbstractCreateApiClient<PostSoftwareUpdateDto, GetQuery, CreateCommand>,
        IUpdatePostSoftwareApi
    {
        public UpdatePostSoftwareApi(IWebApiClient client, IAuthService authService)
            : base(client, authService, "/api/v1/UpdatePostSoftware")
        {
        }

        public async Task<IPageableCollection<SoftwareBuildDto>> Get(GetExtraBuildsQuery query)
        {
            // Resolves to `/api/v1/UpdatePostSoftware/Builds`.
            var uri = Uri + "/Builds";
            return await GetCollection<SoftwareBuildDto>(uri, query);
        }

        public async Task<IPageableCollection<SoftwareBuildArtifactDto>> Get(GetExtraBuildArtifactsQuery query)
        {
            // Resolves to `/api/v1/UpdatePostSoftware/Artifacts`.
            var uri = Uri + "/Artifacts";
            return await GetCollection<SoftwareBuildArtifactDto>(uri, query);
        }
    }
}
