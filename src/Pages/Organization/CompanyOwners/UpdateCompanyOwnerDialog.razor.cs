using Microsoft.AspNetCore.Components;



namespace BeldeBex.Client.Pages.Organization.CompanyOwners;

public partial class UpdateCompanyOwnerDialog : UpdateCompanyOwnerDialogModel
{
}
