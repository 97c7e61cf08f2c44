using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;
using System.ComponentModel.DataAnnotations;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

/// <summary>
/// Dialog for editing a car wash. It preselects the current owner and copies the company and time
/// zone choices into the update command.
/// </summary>
public class UpdateCarWashDialogModel : UpdateDialogComponentBase<CarWashDto, UpdateCommand, ICarWashesApi>
{
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }
    private CompanyDto? _selectedCompanyOwner;
    protected CompanyDto? SelectedCompanyOwner {
        get => _selectedCompanyOwner;
        set {
            // Choosing a company sets CompanyId. Clearing the picker resets CompanyId to null.
            if (value != null) {
                _selectedCompanyOwner = value;
                Command.CompanyId = value.Id;
                StateHasChanged();
            } else {
                _selectedCompanyOwner = null;
                Command.CompanyId = null;
                StateHasChanged();
            }
        }
    }
    private TimeZoneInfo _selectedTimeZone;
    protected TimeZoneInfo SelectedTimeZone {
        get => _selectedTimeZone;
        set {
            _selectedTimeZone = value;
            if (_selectedTimeZone != null)
                Command.UtcOffset = _selectedTimeZone.BaseUtcOffset;
        }
    }
    protected List<TimeZoneInfo> TimeZones = [];
    private IEnumerable<CompanyDto> _owners = [];
    protected override async Task OnInitializedAsync()
    {
        // No time zone is preselected here, so Command.UtcOffset keeps its loaded value until the
        // user picks one.
        TimeZones = TimeZoneInfo.GetSystemTimeZones().ToList();
        var result = await CompaniesApi.Get(new Common.CQRS.Companies.GetQuery());
        _owners = result.Items;
        // Preselects the owner matching the command's CompanyId. If none matches, the setter
        // clears CompanyId to null.
        SelectedCompanyOwner = result.Items.FirstOrDefault(c => c.Id == Command.CompanyId);
    }

    /// <summary>
    /// An empty query returns every owner. Otherwise a company matches when its name starts with
    /// the text or its address contains it, ignoring case. Unlike the add dialog, city is not
    /// searched.
    /// </summary>
    protected Task<IEnumerable<CompanyDto>> SearchCompanyOwners(string? arg) {
        if (string.IsNullOrEmpty(arg))
            return Task.FromResult(_owners);
        
        return Task.FromResult(_owners.Where(c => 
            c.CompanyName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) 
            || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
}
