/*
 * Backs the customer table page for one company. Init reads filter values from the page's query
 * string into the table query and loads the company named by its CompanyId. RefillBalance opens a
 * balance dialog for a row and, on confirm, reloads both that company and the table.
 */
using Microsoft.AspNetCore.Components;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using BeldeBex.Common.Extensions;
using MudBlazor;
using CompaniesGetQuery = BeldeBex.Common.CQRS.Companies.GetQuery;

namespace BeldeBex.Client.Pages.Organization.Customers;

public class CustomersPageModel : PageWithCrudTableComponentBase<CustomerDto, GetQuery, CreateCommand, UpdateCommand, ICustomersApi, AddCustomerDialog, UpdateCustomerDialog>
{
    protected CompanyDto Company { get; set; }

    [Inject]
    public required NavigationManager Navigation { get; set; }
    [Inject]
    public required ICompaniesApi CompaniesApi { get; set; }

    protected override async Task Init(GetQuery query)
    {
        // The query string decides which company is shown; query.CompanyId becomes the filter of a
        // one-item, first-page company request.
        var url = Navigation.ToAbsoluteUri(Navigation.Uri);
        query.GetFromQueryString(url.Query);
        var companies = await CompaniesApi.Get(new CompaniesGetQuery
        {
            Id = query.CompanyId,
            ItemsOnPage = 1,
            Page = 1
        });
        // First throws if no company matches that id, so the page needs a valid CompanyId in its
        // URL.
        Company = companies.Items.First();
    }

    protected async Task RefillBalance(CustomerDto context)
    {
        // The dialog receives the key "CustomerId" by name, with the row's customer id as its
        // value.
        var parameters = new DialogParameters
        {
            { "CustomerId", context.Id }
        };

        var dialog = await DialogService.ShowAsync<RefillCustomerBalanceDialog>("Пополнить баланс", parameters);
        var res = await dialog.Result;
        // The table and the company's totals reload only when the refill dialog is confirmed, not
        // when it is cancelled.
        if (!res.Canceled)
        {
            await Init(Query);
            await Table.ReloadServerData();
        }
    }
    
    protected override UpdateCommand GetUpdateCommand(CustomerDto context)
    {
        // Only the customer, company and user ids are carried into the edit command; context.User
        // must not be null.
        return new UpdateCommand
        {
            Id = context.Id,
            CompanyId = context.CompanyId,
            UserId = context.User.Id
        };
    }
}
