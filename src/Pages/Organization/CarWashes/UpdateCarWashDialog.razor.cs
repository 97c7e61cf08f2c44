using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;
using System.ComponentModel.DataAnnotations;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

/// <summary>
/// Dialog for editing a car wash. It preselects the current company and copies the company and time
/// zone choices into the update command.
/// </summary>
public class UpdateCarWashDialogModel : UpdateDialogComponentBase<CarWashDto, UpdateCommand, ICarWashesApi>
{
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }
    private CompanyDto? _selectedCompany;
    protected CompanyDto? SelectedCompany {
        get => _selectedCompany;
        set {
            // Choosing a company sets CompanyId. Clearing the picker resets CompanyId to null.
            if (value != null) {
                _selectedCompany = value;
                Command.CompanyId = value.Id;
                StateHasChanged();
            } else {
                _selectedCompany = null;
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
    private IEnumerable<CompanyDto> _companies = [];
    protected override async Task OnInitializedAsync()
    {
        // No time zone is preselected here, so Command.UtcOffset keeps its loaded value until the
        // user picks one.
        TimeZones = TimeZoneInfo.GetSystemTimeZones().ToList();
        var result = await CompaniesApi.Get(new Common.CQRS.Companies.GetQuery());
        _companies = result.Items;
        // Preselects the company matching the command's CompanyId. If none matches, the setter
        // clears CompanyId to null.
        SelectedCompany = result.Items.FirstOrDefault(c => c.Id == Command.CompanyId);
    }

    /// <summary>
    /// An empty query returns every company. Otherwise a company matches when its name starts with
    /// the text or its address contains it, ignoring case. Unlike the add dialog, city is not
    /// searched.
    /// </summary>
    protected Task<IEnumerable<CompanyDto>> SearchCompanies(string? arg) {
        if (string.IsNullOrEmpty(arg))
            return Task.FromResult(_companies);
        
        return Task.FromResult(_companies.Where(c => 
            c.CompanyName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) 
            || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }
}
