/*
 * Edit dialog for a company owner; the generic base does all the work with these types.
 */
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CompanyOwners;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Organization.CompanyOwners;

public class UpdateCompanyOwnerDialogModel : UpdateDialogComponentBase<CompanyOwnerDto, UpdateCommand, ICompanyOwnersApi>
{
}
