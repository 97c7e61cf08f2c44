/*
 * Request shapes for signing in and refreshing tokens, for users, customers and their sessions,
 * and for the Telegram balance-check and wash-start exchange. Collection queries add optional
 * filters to GetCollectionQueryBase paging. CheckBalanceCommandResult returns a SessionId,
 * StartWashCommand carries a SessionId, and StartWashCommandResult reports success or an error
 * text.
 */
using System.ComponentModel.DataAnnotations;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Common.CQRS.Auth
{
    public class SignInCommand
    {
        [Required(ErrorMessage = "Укажите логин")]
        public string UserName { get; set; } = "";
        [Required(ErrorMessage = "Укажите пароль")]
        public string Password { get; set; } = "";
    }

    /// <summary>
    /// A positional record carrying only the id, such as the RefreshTokenId that TokenDto holds.
    /// </summary>
    public record RefreshJwtCommand(Guid RefreshTokenId);

    public class SetUserPasswordCommand
    {
        /// <summary>
        /// A plain Guid, so an unset user goes out as Guid.Empty.
        /// </summary>
        public Guid UserId { get; set; }
        [Required(ErrorMessage = "Укажите пароль")]
        public string Password { get; set; } = "";
    }
}

namespace BeldeBex.Common.CQRS.Users
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        /// <summary>
        /// ToQueryString writes this long with the invariant culture, and TryParse reads it back
        /// through Convert.ChangeType.
        /// </summary>
        public long? TelegramChatId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// Left unset, Role is Customer, the enum's 0 value.
        /// </summary>
        public UserRole Role { get; set; }
        [Required(ErrorMessage = "Укажите имя пользователя")]
        public string UserName { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        /// <summary>
        /// Null passes EmailAddress, but an empty string fails it, so a blank email has to be sent
        /// as null.
        /// </summary>
        [EmailAddress(ErrorMessage = "Неверный email")]
        public string? Email { get; set; }
        public string Phone { get; set; } = "";
        public string Description { get; set; } = "";
        public long? TelegramChatId { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        public UserRole Role { get; set; }
        [Required(ErrorMessage = "Укажите имя пользователя")]
        public string UserName { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        [EmailAddress(ErrorMessage = "Неверный email")]
        public string? Email { get; set; }
        public string Phone { get; set; } = "";
        public string Description { get; set; } = "";
        public long? TelegramChatId { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.Customers
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CompanyId { get; set; }
        public Guid? UserId { get; set; }
    }

    public class CreateCommand : AddEntityCommandBase
    {
        /// <summary>
        /// Both ids are nullable so that Required can reject a missing company or user.
        /// </summary>
        [Required(ErrorMessage = "Выберите компанию")]
        public Guid? CompanyId { get; set; }
        [Required(ErrorMessage = "Выберите пользователя")]
        public Guid? UserId { get; set; }
    }

    public class UpdateCommand : UpdateEntityCommandBase
    {
        [Required(ErrorMessage = "Выберите компанию")]
        public Guid? CompanyId { get; set; }
        [Required(ErrorMessage = "Выберите пользователя")]
        public Guid? UserId { get; set; }
    }

    /// <summary>
    /// Tops up the balance of the customer with this Id.
    /// </summary>
    public class RefillCommand
    {
        public Guid Id { get; set; }
        /// <summary>
        /// No annotation bounds Sum here.
        /// </summary>
        public decimal Sum { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.CustomerSessions
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? Id { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? PostId { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.CustomerSessions.Refills
{
    /// <summary>
    /// Refills and purchases are fetched per session; these are the lists SessionTable expands
    /// into.
    /// </summary>
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? SessionId { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.CustomerSessions.Purchases
{
    public class GetQuery : GetCollectionQueryBase
    {
        public Guid? SessionId { get; set; }
    }
}

namespace BeldeBex.Common.CQRS.Telegram
{
    public class CheckBalanceCommand
    {
        public long TelegramChatId { get; set; }
        /// <summary>
        /// Text, whereas a post's Code is an int from 1 to 9999.
        /// </summary>
        public string PostCode { get; set; } = "";
    }

    public class CheckBalanceCommandResult
    {
        public Guid SessionId { get; set; }
        public string CarWashName { get; set; } = "";
        public string CarWashAddress { get; set; } = "";
        public string PostName { get; set; } = "";
        public decimal BalanceRub { get; set; }
        public decimal Bonuses { get; set; }
        public decimal Discount { get; set; }
    }

    public class StartWashCommand
    {
        public Guid SessionId { get; set; }
    }

    public class StartWashCommandResult
    {
        /// <summary>
        /// When IsSuccess is false the reason is in Error; Error is empty by default.
        /// </summary>
        public bool IsSuccess { get; set; }
        public string Error { get; set; } = "";
    }
}
