/*
 * Backs the edit-customer dialog. On initialization it records whether the current user's role is
 * below Admin, loads every company and user, and re-selects the entries whose ids the update
 * command already holds. Searches run over those cached lists. The selection setters write the
 * chosen ids back into the command, so the command is only as current as the last pick.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Interfaces;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Authorization;
using BeldeBex.Common.Dto.Users;
using CompaniesGetQuery = BeldeBex.Common.CQRS.Companies.GetQuery;
using UsersGetQuery = BeldeBex.Common.CQRS.Users.GetQuery;

namespace BeldeBex.Client.Pages.Organization.Customers;

public class UpdateCustomerDialogModel : UpdateDialogComponentBase<CustomerDto, UpdateCommand,
    ICustomersApi>
{
    private IEnumerable<CompanyDto> _companies = Array.Empty<CompanyDto>();
    private IEnumerable<UserDto> _users = Array.Empty<UserDto>();
    private CompanyDto _selectedCompany;

    [Inject] public required ICompaniesApi CompaniesApi { get; set; }
    [Inject] public required IUsersApi UsersApi { get; set; }
    [Inject] public required IAuthService AuthService { get; set; }
    
    /// <summary>
    /// This is true for any role that orders below UserRole.Admin in the enum; it is set once
    /// during initialization and not updated afterwards.
    /// </summary>
    protected bool IsNotAdmin { get; private set; }
    
    protected CompanyDto SelectedCompany
    {
        get => _selectedCompany;
        set
        {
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
        // The role check comes first, so IsNotAdmin is set before the company and user lists are
        // requested.
        var role = (await AuthService.GetCurrentUser()).Role;
        IsNotAdmin = role < UserRole.Admin;
        var companies = await CompaniesApi.Get(new CompaniesGetQuery());
        _companies = companies.Items;
        var users = await UsersApi.Get(new UsersGetQuery());
        _users = users.Items;
        // Going through the setters means that if the stored CompanyId or UserId is missing from
        // the loaded lists, FirstOrDefault yields null and the setter clears that id in Command to
        // null.
        SelectedCompany = companies.Items.FirstOrDefault(c => c.Id == Command.CompanyId);
        SelectedUser = users.Items.FirstOrDefault(c => c.Id == Command.UserId);
    }

    protected Task<IEnumerable<CompanyDto>> SearchCompanies(string arg)
    {
        // Matching is the same as in the add dialog: empty text returns everything; otherwise a
        // company matches on a name prefix or address substring, ignoring case.
        return Task.FromResult(
            string.IsNullOrEmpty(arg)
                ? _companies
                : _companies.Where(c => c.CompanyName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
    
    protected Task<IEnumerable<UserDto>> SearchUsers(string arg)
    {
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
            // A null pick clears both the selection and Command.UserId.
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
