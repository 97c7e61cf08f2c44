/*
 * Request shapes for the organization tree: company owners, companies, car washes, their
 * administrators, posts, post software updates and cash collection events. Each GetQuery adds
 * optional Guid filters on top of GetCollectionQueryBase paging, and ToQueryString sends only the
 * filters that are set. Create and update commands are checked by data annotations, and update
 * commands take the target Id from UpdateEntityCommandBase.
 */
using System.ComponentModel.DataAnnotations;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Query;

namespace BeldeBex.Common.CQRS.Companies
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? OwnerId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// Optional here, while a car wash's CompanyId is Required.
        /// </summary>
        public Guid? OwnerId { get; set; }
        /// <summary>
        /// Required treats the default empty string as missing, and a whitespace-only one too, so a
        /// fresh command fails validation until a name is typed.
        /// </summary>
        [Required(ErrorMessage = "Укажите название")]
        public string CompanyName { get; set; } = "";
        public string Region { get; set; } = "";
        public string City { get; set; } = "";
        [Required(ErrorMessage = "Укажите адрес")]
        public string Address { get; set; } = "";
        /// <summary>
        /// Inn and Ogrn have no annotations, so any text, empty included, passes.
        /// </summary>
        public string Inn { get; set; } = "";
        public string Ogrn { get; set; } = "";
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public Guid? OwnerId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string CompanyName { get; set; } = "";
        public string Region { get; set; } = "";
        public string City { get; set; } = "";
        [Required(ErrorMessage = "Укажите адрес")]
        public string Address { get; set; } = "";
        public string Inn { get; set; } = "";
        public string Ogrn { get; set; } = "";
    }
}

namespace BeldeBex.Common.CQRS.CompanyOwners
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// Required only fails on null, so the nullable Guid is what lets it catch "no user
        /// chosen"; a plain Guid would always hold a value.
        /// </summary>
        [Required(ErrorMessage = "Выберите пользователя")]
        public Guid? UserId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Address { get; set; } = "";
        public bool IsEnableTelegrammNotifications { get; set; }
    }

    /// <summary>
    /// There is no UserId here, so this update cannot point an owner at another user.
    /// </summary>
    public class UpdateCommand : UpdateEntityCommandBase
    {
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Address { get; set; } = "";
        public bool IsEnableTelegrammNotifications { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.CarWashes
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CompanyId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        [Required(ErrorMessage = "Выберите компанию")]
        public Guid? CompanyId { get; set; }
        /// <summary>
        /// Non-nullable, so a form left untouched sends a zero offset.
        /// </summary>
        public TimeSpan UtcOffset { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Region { get; set; } = "";
        public string City { get; set; } = "";
        [Required(ErrorMessage = "Укажите адрес")]
        public string Address { get; set; } = "";
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        [Required(ErrorMessage = "Выберите компанию")]
        public Guid? CompanyId { get; set; }
        public TimeSpan UtcOffset { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Region { get; set; } = "";
        public string City { get; set; } = "";
        [Required(ErrorMessage = "Укажите адрес")]
        public string Address { get; set; } = "";
    }
}

namespace BeldeBex.Common.CQRS.CarWashAdministrators
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CarWashId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// Neither id is Required here, unlike the customer commands.
        /// </summary>
        public Guid? UserId { get; set; }
        public Guid? CarWashId { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public Guid? UserId { get; set; }
        public Guid? CarWashId { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.Posts
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CarWashId { get; set; }
    }

    /// <summary>
    /// The status and system-data queries filter only by car wash.
    /// </summary>
    public class GetStatusQuery : GetCollectionQueryBase
    {
        public Guid? CarWashId { get; set; }
    }

    public class GetSystemDataQuery : GetCollectionQueryBase
    {
        public Guid? CarWashId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        public Guid CarWashId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public PostType Type { get; set; }
        /// <summary>
        /// The default Code of 0 is outside 1 to 9999, so a post cannot pass validation until a
        /// code is set; 9999 still passes.
        /// </summary>
        [Range(1, 9999, ErrorMessage = "Код поста от 1 до 9999")]
        public int Code { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public Guid CarWashId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public PostType Type { get; set; }
        [Range(1, 9999, ErrorMessage = "Код поста от 1 до 9999")]
        public int Code { get; set; }
    }

    /// <summary>
    /// Not derived from the command bases, so it carries no paging and no Id; PostId names the
    /// post.
    /// </summary>
    public class PostRestartCommand
    {
        public Guid PostId { get; set; }
        public bool IsIgnoreWork { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.UpdatePostSoftware
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? PostId { get; set; }
    }

    public class GetExtraBuildsQuery : GetCollectionQueryBase
    {
    }

    public class GetExtraBuildArtifactsQuery : GetCollectionQueryBase
    {
        /// <summary>
        /// An int, matching the int BuildId of SoftwareBuildDto, rather than a Guid.
        /// </summary>
        public int? BuildId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        public Guid PostId { get; set; }
        /// <summary>
        /// The default 0 is below the range, so an unchosen build fails with the message; any
        /// positive id passes.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "Выберите сборку")]
        public int BuildId { get; set; }
        [Required(ErrorMessage = "Выберите обновление")]
        public string ArtifactName { get; set; } = "";
    }
}

namespace BeldeBex.Common.CQRS.EncashEvents
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? PostId { get; set; }
        /// <summary>
        /// A second sort next to CreatedAtSortDirection; either one left null is not sent.
        /// </summary>
        public CommonSortDirection? RaisedAtSortDirection { get; set; }
    }
}
