/*
 * Update dialog model for loyalty groups. Its behavior comes from UpdateDialogComponentBase, and
 * it adds only a required Company parameter.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;

namespace BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;

public class UpdateLoyaltyGroupDialogModel : UpdateDialogComponentBase<LoyaltyGroupDto, UpdateCommand, ILoyaltyGroupsApi>
{
    [Parameter]
    public required CompanyDto Company { get; set; }

}
