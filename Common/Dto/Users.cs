/*
 * User roles and the records that link a user to a company owner, customer or car wash
 * administrator, each holding a UserDto.
 */
using System.ComponentModel;
using BeldeBex.Common.Dto.Authorization;

namespace BeldeBex.Common.Dto.Users;

/// <summary>
/// User roles; staff pages show ID columns and admin controls from Admin up.
/// </summary>
public enum UserRole
{
    /// <summary>
    /// Values rise with rank in steps of 100, so "from Admin up" is Role &gt;= Admin;
    /// GetDescription returns these Description texts.
    /// </summary>
    [Description("Клиент")]
    Customer = 0,
    [Description("Владелец компании")]
    CompanyOwner = 100,
    [Description("Менеджер")]
    Manager = 200,
    [Description("Администратор")]
    Admin = 300
}

public class CompanyOwnerDto : EntityDtoBase
{
    public Guid? UserId { get; set; }
    /// <summary>
    /// Starts as an empty UserDto, so it is not null on a new instance.
    /// </summary>
    public UserDto User { get; set; } = new();
    public string Name { get; set; } = "";
    public string Address { get; set; } = "";
    public bool IsEnableTelegrammNotifications { get; set; }
}

public class CustomerDto : EntityDtoBase
{
    public Guid? UserId { get; set; }
    public UserDto User { get; set; } = new();
    public Guid? CompanyId { get; set; }
    public Guid? LoyaltyGroupId { get; set; }
    public string LoyaltyGroupName { get; set; } = "";
    public decimal Sum { get; set; }
    public decimal Bonuses { get; set; }
    public decimal Discount { get; set; }
}

public class CarWashAdministratorDto : EntityDtoBase
{
    public Guid? UserId { get; set; }
    public UserDto User { get; set; } = new();
    public Guid? CarWashId { get; set; }
}
