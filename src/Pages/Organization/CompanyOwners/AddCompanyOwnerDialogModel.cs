/*
 * Loads the users of a default users query once, at start, and answers autocomplete searches from
 * that list with no further calls; picking a user copies its Id into the create command.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CompanyOwners;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Users;
using UsersGetQuery = BeldeBex.Common.CQRS.Users.GetQuery;

namespace BeldeBex.Client.Pages.Organization.CompanyOwners;

/// <summary>
/// Dialog for a new company owner: the user it belongs to, picked as in the customer dialog, and the
/// owner's own fields.
/// </summary>
public class AddCompanyOwnerDialogModel : AddDialogComponentBase<CompanyOwnerDto, CreateCommand, ICompanyOwnersApi>
{
    private IEnumerable<UserDto> _users = Array.Empty<UserDto>();
    private UserDto? _selectedUser;

    [Inject] public required IUsersApi UsersApi { get; set; }

    protected UserDto? SelectedUser
    {
        get => _selectedUser;
        // A cleared pick also clears Command.UserId, so the old Id does not stay in the command.
        set
        {
            _selectedUser = value;
            Command.UserId = value?.Id;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        _users = (await UsersApi.Get(new UsersGetQuery())).Items;
    }

    /// <summary>
    /// Empty text gives every loaded user; otherwise the first name must start with the text or the
    /// last name contain it, ignoring case: "an" matches "Anna" and "Ivanov" but not the first name
    /// "Ivan".
    /// </summary>
    protected Task<IEnumerable<UserDto>> SearchUsers(string arg)
    {
        return Task.FromResult(
            string.IsNullOrEmpty(arg)
                ? _users
                : _users.Where(c => c.FirstName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) || c.LastName.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
}
