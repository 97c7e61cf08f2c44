/*
 * Plugs the company DTO, query, create and update commands, API and both dialogs into the generic
 * CRUD table page, adding nothing else.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Companies;
using BeldeBex.Common.Dto;

namespace BeldeBex.Client.Pages.Organization.Companies;

public class CompaniesPageModel : PageWithCrudTableComponentBase<CompanyDto, GetQuery, 
	CreateCommand, UpdateCommand, ICompaniesApi, AddCompanyDialog, UpdateCompanyDialog>
{
}
