/*
 * Backs the update-company dialog with the same owner picker as the add dialog. Owners are fetched
 * once, and the owner matching the command's existing OwnerId is preselected. Later picks keep
 * Command.OwnerId in sync through SelectedCompanyOwner, and search filters the cached list in
 * memory.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using System;

namespace BeldeBex.Client.Pages.Organization.Companies;

public class UpdateCompanyDialogModel : _Base.UpdateDialogComponentBase<CompanyDto, Common.CQRS.Companies.UpdateCommand, ICompaniesApi>
{
    private IEnumerable<CompanyOwnerDto> _owners = Array.Empty<CompanyOwnerDto>();
    private CompanyOwnerDto? _selectedCompanyOwner;

    [Inject]
    public required ICompanyOwnersApi CompanyOwnersApi { get; set; }

    protected CompanyOwnerDto? SelectedCompanyOwner
    {
        get => _selectedCompanyOwner;
        // A null value clears the selection and Command.OwnerId. Picking the same owner again
        // keeps it.
        set
        {
            if (value is not null)
            {
                _selectedCompanyOwner = value;
                Command.OwnerId = value.Id;

                StateHasChanged();
            } else
            {
                _selectedCompanyOwner = null;
                Command.OwnerId = null;

                StateHasChanged();
            }
        }
    }

    protected override async Task OnInitializedAsync()
    {
        // This is the only owner fetch, so later searches never call the API again.
        var owners = await CompanyOwnersApi.Get(new Common.CQRS.CompanyOwners.GetQuery());

        _owners = owners.Items;

        // Preselection relies on Command.OwnerId already being filled at this point. Going through
        // the setter means that if no owner matches, including a null OwnerId, the selection is
        // null and Command.OwnerId is reset to null.
        SelectedCompanyOwner = owners.Items.FirstOrDefault(c => c.Id == Command.OwnerId);
    }

    protected Task<IEnumerable<CompanyOwnerDto>> SearchCompanyOwners(string arg)
    {
        if (String.IsNullOrEmpty(arg))
        {
            // Null or empty input returns every loaded owner.
            return Task.FromResult(_owners);
        }

        // Names match by prefix and addresses by substring, ignoring case; "ab" finds name "Abc
        // Ltd" or an address containing "ab".
        return Task.FromResult(_owners.Where(c => 
            c.Name.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) 
            || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
}
