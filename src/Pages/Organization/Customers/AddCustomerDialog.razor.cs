/*
 * Backs the add-customer dialog. On initialization it loads every company and user once, offers
 * case-insensitive search over those cached lists, and copies the chosen company and user ids into
 * the create command held by the base dialog. The search methods read the fields filled by
 * OnInitializedAsync, so they return empty results until loading finishes. The selection setters
 * are the only place Command.CompanyId and Command.UserId are written here.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Users;
using CompaniesGetQuery = BeldeBex.Common.CQRS.Companies.GetQuery;
using UsersGetQuery = BeldeBex.Common.CQRS.Users.GetQuery;

namespace BeldeBex.Client.Pages.Organization.Customers;

public class AddCustomerDialogModel : AddDialogComponentBase<CustomerDto, CreateCommand, ICustomersApi>
{
    /// <summary>
    /// These start as empty arrays so that searches and bindings running before OnInitializedAsync
    /// completes see no items rather than null.
    /// </summary>
    private IEnumerable<CompanyDto> _companies = Array.Empty<CompanyDto>();
    private IEnumerable<UserDto> _users = Array.Empty<UserDto>();
    private CompanyDto _selectedCompany;
    
    [Inject] public required ICompaniesApi CompaniesApi { get; set; }
    [Inject] public required IUsersApi UsersApi { get; set; }

    protected CompanyDto SelectedCompany
    {
        get => _selectedCompany;
        set
        {
            // A null value clears both the selection and Command.CompanyId; picking the same
            // company again keeps it.
            if (value != null)
            {
                _selectedCompany = value;
                Command.CompanyId = value.Id;
                StateHasChanged();
            }
            else
            {
                _selectedCompany = null;
                Command.CompanyId = null;
                StateHasChanged();
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        var companies = await CompaniesApi.Get(new CompaniesGetQuery());
        _companies = companies.Items;
        var users = await UsersApi.Get(new UsersGetQuery());
        _users = users.Items;
    }

    protected Task<IEnumerable<CompanyDto>> SearchCompanies(string arg)
    {
        // A null or empty search text returns the whole cached list. Otherwise a company matches
        // when its name starts with the text or its address contains it, ignoring case: "ro"
        // matches the name "Rossi" or the address "12 Broad St".
        return Task.FromResult(
            string.IsNullOrEmpty(arg)
                ? _companies
                : _companies.Where(c => c.CompanyName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
    
    protected Task<IEnumerable<UserDto>> SearchUsers(string arg)
    {
        // Uses the same pattern as SearchCompanies, but a user matches on a first-name prefix or a
        // last-name substring.
        return Task.FromResult(
            string.IsNullOrEmpty(arg)
                ? _users
                : _users.Where(c => c.FirstName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) || c.LastName.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
    
    private UserDto _selectedUser;

    protected UserDto SelectedUser
    {
        get => _selectedUser;
        set
        {
            // Same rule as SelectedCompany: a null pick clears Command.UserId.
            if (value != null)
            {
                _selectedUser = value;
                Command.UserId = value.Id;
                StateHasChanged();
            }
            else
            {
                _selectedUser = null;
                Command.UserId = null;
                StateHasChanged();
            }
        }
    }
}
