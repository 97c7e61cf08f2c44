namespace BeldeBex.Common.Dto.Loyalty;

public class LoyaltyGroupDto : EntityDtoBase
{
    public Guid? CompanyId { get; set; }
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
}

/// <summary>
/// A program of a car wash for one loyalty group, or for its default group when LoyaltyGroupId is empty.
/// </summary>
public abstract class DailyLoyaltyProgramDtoBase : EntityDtoBase
{
    public Guid CarWashId { get; set; }
    public Guid? LoyaltyGroupId { get; set; }
    public bool IsDefaultGroup { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsAroundTheClock { get; set; }
    public TimeSpan? From { get; set; }
    public TimeSpan? To { get; set; }
}

public class DailyBonuseProgramDto : DailyLoyaltyProgramDtoBase
{
    public decimal Threshold { get; set; }
    public decimal Sum { get; set; }
    public int ValidDays { get; set; }
}

public class DailyDiscountProgramDto : DailyLoyaltyProgramDtoBase
{
    public decimal Percent { get; set; }
}
