/*
 * Drives a server-paged sessions table. Query parameters from the page URL seed the shared query
 * once in Init. After that, each table request adds the current table state to that query, calls
 * the sessions API, keeps the response in Results and converts it to table data. Per-session
 * detail tables load refills and purchases through their own APIs, each scoped by the session's
 * Id. The refill dialog reloads the main table only when the user does not cancel it.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Models;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Pages.Organization.Customers;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.CustomerSessions;
using RefillsGetQuery = BeldeBex.Common.CQRS.CustomerSessions.Refills.GetQuery;
using PurchasesGetQuery = BeldeBex.Common.CQRS.CustomerSessions.Purchases.GetQuery;
using BeldeBex.Common.Dto.Sessions;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Organization.CustomerSessions
{
    public class CustomerSessionsPageModel : PageWithTableComponentBase<SessionTable, GetQuery, ICustomersSessionsApi>
    {
        [Inject]
        public NavigationManager Navigation { get; set; } = null!;

        [Inject]
        public required IBalanceRefillsApi BalanceRefillsApi { get; set; }

        [Inject]
        public required IPurchasesApi PurchasesApi { get; set; }

        protected override Task Init(GetQuery query)
        {
            var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
            // The result is discarded, so the query object passed in is what base.Init receives.
            _ = query.GetFromQueryString(uri.Query);
            return base.Init(query);
        }

        protected override async Task<TableData<SessionTable>> Load(TableState ts)
        {
            // Query is the same instance seeded in Init, so the URL-derived filters carry over to
            // every table request, and only the table state is added here.
            Query.Fill(ts);

            // Results is kept on the model as well as converted, so it is still available after
            // Load returns.
            Results = await Api.Get(Query);

            return Results.ToTable();
        }

        protected async Task RefillBalance(SessionDto context)
        {

            DialogParameters parameters = new();
            // The parameter key is the property name "CustomerId", which the dialog must expose
            // under that exact name.
            parameters.Add(nameof(context.CustomerId), context.CustomerId);

            var title = "Пополнить баланс";
            var dialog = await DialogService.ShowAsync<RefillCustomerBalanceDialog>(title, parameters);

            var result = await dialog.Result;

            // A cancelled dialog leaves the table untouched; any other result reloads it from the
            // server so the new balance shows.
            if (result.Canceled)
            {
                return;
            }

            await Table.ReloadServerData();
        }

        protected async Task<TableData<BalanceRefillDto>> LoadBalanceRefillsItems(TableState ts, SessionTable context)
        {
            // A fresh query is built on every call and limited to one session, so detail tables of
            // different rows never share paging state.
            RefillsGetQuery refillsQuery = new()
            {
                SessionId = context.Id
            };
            refillsQuery.Fill(ts);

            var items = await BalanceRefillsApi.Get(refillsQuery);

            return new()
            {
                TotalItems = items.TotalCount,
                Items = items.Items.OrderBy(c => c.RaisedAt)
            };
        }

        protected async Task<TableData<PurchaseDto>> LoadPurchasesItems(TableState ts, SessionTable context)
        {
            PurchasesGetQuery query = new()
            {
                SessionId = context.Id
            };
            query.Fill(ts);

            var items = await PurchasesApi.Get(query);

            return new()
            {
                TotalItems = items.TotalCount,
                Items = items.Items.OrderBy(c => c.RaisedAt)
            };
        }
    }
}
