/*
 * Add dialog model for loyalty groups that stamps the owning company onto the create command when
 * the component initializes.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;

public class AddLoyaltyGroupDialogModel : AddDialogComponentBase<LoyaltyGroupDto, CreateCommand, ILoyaltyGroupsApi>
{
    [Parameter]
    public required CompanyDto Company { get; set; }

    protected override void OnInitialized()
    {
        // Company must be supplied as a parameter; if it is null, this line throws.
        Command.CompanyId = Company.Id;
        base.OnInitialized();
    }
}
