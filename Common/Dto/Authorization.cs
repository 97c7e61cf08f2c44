/*
 * The signed-in user as the client sees it, and the token bundle that carries the JWT, its expiry,
 * the refresh token id and that user.
 */
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Common.Dto.Authorization;

public class UserDto : EntityDtoBase
{
    /// <summary>
    /// The user shown before anyone has signed in: the lowest role.
    /// </summary>
    public static UserDto UnauthorizedUser => new();

    public UserRole Role { get; set; }
    public string UserName { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string Email { get; set; } = "";
    public string Phone { get; set; } = "";
    public string Description { get; set; } = "";
    public long? TelegramChatId { get; set; }
}

public class TokenDto
{
    public string Jwt { get; set; } = "";
    public DateTime Expires { get; set; }
    public Guid RefreshTokenId { get; set; }
    /// <summary>
    /// Starts as an empty UserDto, so User is not null on a new instance.
    /// </summary>
    public UserDto User { get; set; } = new();
}
