/*
 * Dialog model for creating a car wash that keeps the create command's CompanyId and UtcOffset in
 * step with the company and time zone pickers. On init it selects the local time zone, lists the
 * system time zones and loads the companies once. SearchCompanies then filters that cached list
 * without making further requests.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CarWashes;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using System.ComponentModel.DataAnnotations;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

public class AddCarWashDialogModel : AddDialogComponentBase<CarWashDto, CreateCommand, ICarWashesApi>
{
    private TimeZoneInfo _selectedTimeZone;
    /// <summary>
    /// Only BaseUtcOffset is copied, which is the zone's offset without any daylight saving
    /// adjustment; assigning null leaves the previous UtcOffset in place.
    /// </summary>
    protected TimeZoneInfo SelectedTimeZone {
        get => _selectedTimeZone;
        set {
            _selectedTimeZone = value;
            if (_selectedTimeZone != null)
                Command.UtcOffset = _selectedTimeZone.BaseUtcOffset;
        }
    }
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }
    private CompanyDto? _selectedCompany;
    protected CompanyDto? SelectedCompany {
        get => _selectedCompany;
        set {
            // Picking a company sets CompanyId. Clearing the picker resets both the selection and
            // CompanyId to null.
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
    protected List<TimeZoneInfo> TimeZones = [];
    private IEnumerable<CompanyDto> _companies = [];
    /// <summary>
    /// The time zone is set before the first await, so UtcOffset already holds the local base
    /// offset even if the user never opens the picker.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        SelectedTimeZone = TimeZoneInfo.Local;
        TimeZones = TimeZoneInfo.GetSystemTimeZones().ToList();
        _companies = (await CompaniesApi.Get(new Common.CQRS.Companies.GetQuery())).Items;
    }

    /// <summary>
    /// Null or empty text returns every cached company. Otherwise a company matches if its name or
    /// city starts with the text, or its address contains it, ignoring case, so "sa" matches a city
    /// "Samara".
    /// </summary>
    protected Task<IEnumerable<CompanyDto>> SearchCompanies(string? arg) {
        if (string.IsNullOrEmpty(arg))
            return Task.FromResult(_companies);
        
        return Task.FromResult(_companies.Where(c => 
            c.CompanyName.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase) 
            || c.City.StartsWith(arg, StringComparison.InvariantCultureIgnoreCase)
            || c.Address.Contains(arg, StringComparison.InvariantCultureIgnoreCase)));
    }

}
