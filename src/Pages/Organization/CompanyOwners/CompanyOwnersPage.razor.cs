using Microsoft.AspNetCore.Components;

using System.Web;

namespace BeldeBex.Client.Pages.Organization.CompanyOwners;

public partial class CompanyOwnersPage : CompanyOwnersPageModel
{
}
