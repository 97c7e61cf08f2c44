/*
 * Loyalty group CRUD page scoped to one company. Init reads the query from the current URL and
 * loads that company. The company is then attached to update commands and passed to the add dialog
 * as its Company parameter.
 */
using System.Runtime.ConstrainedExecution;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.LoyaltyGroups;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;

public class LoyaltyGroupsPageModel
    : PageWithCrudTableComponentBase<LoyaltyGroupDto, GetQuery, CreateCommand, UpdateCommand
        , ILoyaltyGroupsApi, AddLoyaltyGroupDialog, UpdateLoyaltyGroupDialog>
{
    [Inject]
    public NavigationManager Navigation { get; set; }
    
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }
    
    private CompanyDto Company { get; set; }
    
    protected override async Task Init(GetQuery query)
    {
        var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
        
        // query.CompanyId, used on the next line, is read after this call, so it reflects whatever
        // GetFromQueryString set from the URL's query part.
        query.GetFromQueryString(uri.Query);

        // One item on page one is enough because the lookup is by Id. First throws
        // InvalidOperationException if no company comes back, so Company is not left null once
        // Init succeeds.
        var companyQuery = new Common.CQRS.Companies.GetQuery { Id = query.CompanyId, ItemsOnPage = 1, Page = 1 };
        var companies = await CompaniesApi.Get(companyQuery);
        Company = companies.Items.First();
    }
    protected override UpdateCommand GetUpdateCommand(LoyaltyGroupDto context)
    {
        var result =  base.GetUpdateCommand(context);
        result.CompanyId = Company.Id;
        return result;
    }
    
    protected override DialogParameters AddDialogParameters(DialogParameters parameters)
    {
        // The key matches the Company parameter name on AddLoyaltyGroupDialogModel.
        parameters.Add("Company", Company);
        return parameters;
    }
}
