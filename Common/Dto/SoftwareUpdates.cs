/*
 * A post's requested software update and the build and artifact lists it picks from; builds and
 * artifacts use int ids, unlike the Guid-keyed entities.
 */
namespace BeldeBex.Common.Dto.SoftwareUpdates;

public class PostSoftwareUpdateDto : EntityDtoBase
{
    public Guid PostId { get; set; }
    public int BuildId { get; set; }
    public string ArtifactName { get; set; } = "";
}

public class SoftwareBuildDto
{
    public int BuildId { get; set; }
    public string BuildName { get; set; } = "";
    public DateTime FinishTime { get; set; }
}

public class SoftwareBuildArtifactDto
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
}
