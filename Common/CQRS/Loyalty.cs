/*
 * Request shapes for loyalty groups and for the discount and bonus daily programs of car washes:
 * one filtered query, one create command and one update command per kind. Queries get paging and
 * created-at sorting from GetCollectionQueryBase, and updates get the target Id from
 * UpdateEntityCommandBase. The program update commands carry no CarWashId or LoyaltyGroupId, so an
 * update can only change a program's switches, hours and amounts.
 */
using System.ComponentModel.DataAnnotations;
using BeldeBex.Common.CQRS.Base;

namespace BeldeBex.Common.CQRS.LoyaltyGroups
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CompanyId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        public Guid? CompanyId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public Guid? CompanyId { get; set; }
        [Required(ErrorMessage = "Укажите название")]
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
    }
}

namespace BeldeBex.Common.CQRS.DailyDiscountPrograms
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? CarWashId { get; set; }
        public Guid? LoyaltyGroupId { get; set; }
        /// <summary>
        /// Nullable filters left null are dropped by ToQueryString, so only the filters a caller
        /// sets reach the query string.
        /// </summary>
        public bool? IsDefaultGroup { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// A plain Guid, so an unset car wash is sent as Guid.Empty rather than left out; the
        /// group, by contrast, may be null.
        /// </summary>
        public Guid CarWashId { get; set; }
        public Guid? LoyaltyGroupId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsAroundTheClock { get; set; }
        public TimeSpan? From { get; set; }
        public TimeSpan? To { get; set; }
        /// <summary>
        /// Both bounds are inclusive, so 0 and 100 pass; this only takes effect where
        /// data-annotation validation runs.
        /// </summary>
        [Range(0, 100)]
        public decimal Percent { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public bool IsEnabled { get; set; }
        public bool IsAroundTheClock { get; set; }
        public TimeSpan? From { get; set; }
        public TimeSpan? To { get; set; }
        [Range(0, 100)]
        public decimal Percent { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.DailyBonusePrograms
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? CarWashId { get; set; }
        public Guid? LoyaltyGroupId { get; set; }
        public bool? IsDefaultGroup { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        public Guid CarWashId { get; set; }
        public Guid? LoyaltyGroupId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsAroundTheClock { get; set; }
        public TimeSpan? From { get; set; }
        public TimeSpan? To { get; set; }
        /// <summary>
        /// Unlike the discount Percent, these carry no Range attribute.
        /// </summary>
        public decimal Threshold { get; set; }
        public decimal Sum { get; set; }
        public int ValidDays { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public bool IsEnabled { get; set; }
        public bool IsAroundTheClock { get; set; }
        public TimeSpan? From { get; set; }
        public TimeSpan? To { get; set; }
        public decimal Threshold { get; set; }
        public decimal Sum { get; set; }
        public int ValidDays { get; set; }
    }
}
