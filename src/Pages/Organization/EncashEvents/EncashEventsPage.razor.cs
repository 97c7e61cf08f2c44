/*
 * Shows a server-paged table of events with bill and coin sums per post, built in code instead of
 * markup. The model seeds its shared Query from the page URL once in Init. Each table request then
 * copies paging from TableState, maps the single sortable column onto RaisedAtSortDirection, calls
 * the events API and stores Results. The page renders the header and the rows through BuildHeader
 * and BuildRow, which both check ShowId so the ID column is added or left out in header and body
 * together.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BeldeBex.Client.Extensions;
using BeldeBex.Client.Pages._Base;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common;
using BeldeBex.Common.CQRS.EncashEvents;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Query;

namespace BeldeBex.Client.Pages.Organization.EncashEvents
{
    public class EncashEventsPageModel : PageWithTableComponentBase<EncashEventDto, GetQuery, IEncashEventsApi>
    {
        [Inject]
        public NavigationManager Navigation { get; set; } = null!;

        protected override Task Init(GetQuery query)
        {
            var uri = Navigation.ToAbsoluteUri(Navigation.Uri);
            // The return value is discarded; base.Init gets the same query object that was passed
            // in.
            _ = query.GetFromQueryString(uri.Query);

            return base.Init(query);
        }

        protected override async Task<TableData<EncashEventDto>> Load(TableState ts)
        {
            // Only paging is copied from the table state; the sort order comes solely from the
            // check below.
            Query.FillPaging(ts);
            // The string must equal the SortLabel set in BuildHeader, and with any other label
            // RaisedAtSortDirection keeps whatever value it already had.
            if (ts.SortLabel == "RaisedAtSortDirection")
            {
                // Any direction other than Ascending, including None, is sent as Descending.
                Query.RaisedAtSortDirection = ts.SortDirection == SortDirection.Ascending ? CommonSortDirection.Ascending : CommonSortDirection.Descending;
            }

            Results = await Api.Get(Query);

            return Results.ToTable();
        }
    }

    [Route("/EncashEventsPage")]
    public class EncashEventsPage : EncashEventsPageModel
    {
        /// <summary>
        /// Admin and higher roles see the ID column.
        /// </summary>
        private const UserRole MinRoleToSeeId = UserRole.Admin;

        /// <summary>
        /// Relies on UserRole values being ordered by rank, and it is evaluated on every render, so
        /// a changed role takes effect on the next render.
        /// </summary>
        private bool ShowId => CurrentUser.Role >= MinRoleToSeeId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Class", "mb-2");
            builder.CloseComponent();

            builder.OpenComponent<MudTable<EncashEventDto>>(3);
            builder.AddAttribute(4, "Items", Results.Items);
            builder.AddAttribute(5, "Hover", true);
            builder.AddAttribute(6, "Bordered", true);
            builder.AddAttribute(7, "Dense", true);
            builder.AddAttribute(8, "SelectOnRowClick", false);
            // The cancellation token is ignored; every server request goes through Load with only
            // the table state.
            builder.AddAttribute(9, "ServerData", new Func<TableState, CancellationToken, Task<TableData<EncashEventDto>>>((ts, _) => Load(ts)));
            builder.AddAttribute(10, "ToolBarContent", (RenderFragment)(toolbar => { }));
            builder.AddAttribute(11, "HeaderContent", (RenderFragment)BuildHeader);
            // Sequence numbers inside each RenderFragment belong to that fragment's own builder,
            // so numbers reused across fragments, such as 57 here and in BuildRow, do not collide.
            builder.AddAttribute(38, "RowTemplate", (RenderFragment<EncashEventDto>)(context => row => BuildRow(row, context)));
            builder.AddAttribute(57, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(58);
                // The pager fills the placeholders: with 10 rows per page and 45 items, page 2
                // reads "11-20 from 45".
                pager.AddAttribute(59, "InfoFormat", "{first_item}-{last_item} from {all_items}");
                pager.AddAttribute(60, "RowsPerPageString", "Элементов на странице");
                pager.CloseComponent();
            }));
            // Reassigned on every render, so Table always refers to the table instance currently
            // rendered.
            builder.AddComponentReferenceCapture(61, value => Table = (MudTable<EncashEventDto>)value);
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder header)
        {
            // Header and row cells must be gated by the same condition, or the body columns would
            // shift against their headers.
            if (ShowId)
            {
                header.OpenComponent<MudTh>(12);
                header.AddAttribute(13, "ChildContent", (RenderFragment)(cell => cell.AddContent(14, "ID")));
                header.CloseComponent();
            }

            header.OpenComponent<MudTh>(15);
            header.AddAttribute(16, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<EncashEventDto>>(17);
                cell.AddAttribute(18, "SortLabel", "RaisedAtSortDirection");
                // The table starts sorted by this label in Descending order, which Load translates
                // into CommonSortDirection.Descending for the first request.
                cell.AddAttribute(19, "InitialDirection", SortDirection.Descending);
                cell.AddAttribute(20, "ChildContent", (RenderFragment)(label => label.AddMarkupContent(21, "Дата/Время")));
                cell.CloseComponent();
            }));
            header.CloseComponent();

            header.OpenComponent<MudTh>(23);
            header.AddAttribute(24, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(25, "Пост")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(27);
            header.AddAttribute(28, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(29, "Купюры, ₽")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(31);
            header.AddAttribute(32, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(33, "Монеты, ₽")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(35);
            header.AddAttribute(36, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(37, "Часовой пояс")));
            header.CloseComponent();
        }

        private void BuildRow(RenderTreeBuilder row, EncashEventDto context)
        {
            // This mirrors the ShowId check in BuildHeader so the ID cell lines up with its
            // header.
            if (ShowId)
            {
                row.OpenComponent<MudTd>(39);
                row.AddAttribute(40, "ChildContent", (RenderFragment)(cell => cell.AddContent(41, context.Id)));
                row.CloseComponent();
            }

            row.OpenComponent<MudTd>(42);
            row.AddAttribute(43, "ChildContent", (RenderFragment)(cell => cell.AddContent(44, context.RaisedAt.ToCommonFormat())));
            row.CloseComponent();

            row.OpenComponent<MudTd>(46);
            row.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, context.PostName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(50);
            row.AddAttribute(51, "ChildContent", (RenderFragment)(cell => cell.AddContent(52, context.BillsSum)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(54);
            row.AddAttribute(55, "ChildContent", (RenderFragment)(cell => cell.AddContent(56, context.CoinsSum)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(57);
            // The cast to TimeSpan? selects the ToCommonFormat extension for nullable time spans,
            // and false is passed through to it unchanged.
            row.AddAttribute(58, "ChildContent", (RenderFragment)(cell => cell.AddContent(59, ((TimeSpan?)context.UtcOffset).ToCommonFormat(false))));
            row.CloseComponent();
        }
    }
}
