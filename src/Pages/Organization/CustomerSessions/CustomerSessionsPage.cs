/*
 * Renders a page of customer sessions as a server-paged MudBlazor table, built by hand in the
 * render tree. Each row's first cell flips the session's IsShowDetails flag. When the flag is set,
 * the child-row builder emits two cards holding nested tables of that session's refills and
 * purchases, each loaded through its own ServerData callback. The ID column appears in the outer
 * and nested tables only when IsIdVisible holds, so each header builder and its row builder test
 * the same condition to keep the columns aligned. Table instances are captured into Table and into
 * each session's RefillsTable and PurchasesTable.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BeldeBex.Client.Models;
using BeldeBex.Common.Dto.Sessions;
using BeldeBex.Common.Extensions;
using static BeldeBex.Client.Utils;
using static System.Net.Mime.MediaTypeNames;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Organization.CustomerSessions
{
    [Route("/CustomerSessionsPage")]
    public class CustomerSessionsPage : CustomerSessionsPageModel
    {
        /// <summary>
        /// The two chevrons swap when a row's details are toggled.
        /// </summary>
        private const string ExpandedIcon = Icons.Material.Filled.KeyboardArrowDown;
        private const string CollapsedIcon = Icons.Material.Filled.KeyboardArrowRight;
        private const string RefillIcon = Icons.Material.Filled.Money;
        /// <summary>
        /// MudTablePager fills the placeholders with the visible range and the total, so page two
        /// of 57 rows at 10 per page shows "11-20 from 57".
        /// </summary>
        private const string PagerInfoFormat = "{first_item}-{last_item} from {all_items}";
        private const string RowsPerPageText = "Элементов на странице";

        /// <summary>
        /// IDs are shown to Admin and any role ranked above it, because the
        /// comparison relies on the enum's numeric order. Reordering UserRole values changes who
        /// sees IDs.
        /// </summary>
        private bool IsIdVisible => CurrentUser.Role >= UserRole.Admin;

        /// <summary>
        /// An empty MudPaper with a bottom margin comes before the table. Sequence numbers here are
        /// fixed literals per call site because Blazor's diff matches frames by sequence, so they
        /// must not be computed in loops or reused for different frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddComponentParameter(1, "Class", "mb-2");
            builder.CloseComponent();

            builder.OpenComponent<MudTable<SessionTable>>(2);
            builder.AddComponentParameter(3, "Items", Results.Items);
            builder.AddComponentParameter(4, "Hover", true);
            builder.AddComponentParameter(5, "Bordered", true);
            builder.AddComponentParameter(6, "Dense", true);
            builder.AddComponentParameter(7, "SelectOnRowClick", false);
            // MudTable calls this on first render and on every page or sort change. The
            // cancellation token is dropped, so Load runs to completion even if a newer request
            // supersedes it.
            builder.AddComponentParameter(8, "ServerData", new Func<TableState, CancellationToken, Task<TableData<SessionTable>>>((ts, _) => Load(ts)));
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)(toolbar => { }));
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildSessionsHeader);
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<SessionTable>)(session => row => BuildSessionRow(row, session)));
            builder.AddAttribute(12, "ChildRowContent", (RenderFragment<SessionTable>)(session => childRow => BuildSessionDetails(childRow, session)));
            // Sequence 0 is fine here because each fragment gets its own builder and numbering
            // starts fresh inside it.
            builder.AddAttribute(13, "PagerContent", (RenderFragment)(pager => AddPager(pager, 0)));
            // Blazor sets Table to the rendered MudTable instance after rendering, so it is null
            // until the first render completes.
            builder.AddComponentReferenceCapture(14, value => Table = (MudTable<SessionTable>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// The leading and trailing empty MudTh cells line up with the toggle cell and the
        /// refill-button cell that BuildSessionRow emits. That gives 12 header cells with the ID
        /// column and 11 without, matching the row.
        /// </summary>
        private void BuildSessionsHeader(RenderTreeBuilder header)
        {
            header.OpenComponent<MudTh>(0);
            header.CloseComponent();

            // Sequences 1–3 are reserved for the optional ID cell even when it is skipped, so the
            // later cells keep the same sequence numbers whether or not IDs are shown.
            if (IsIdVisible)
                AddHeaderCell(header, 1, "ID");

            header.OpenComponent<MudTh>(4);
            header.AddAttribute(5, "ChildContent", (RenderFragment)(th =>
            {
                th.OpenComponent<MudTableSortLabel<SessionTable>>(0);
                // This label string reaches Load through TableState.SortLabel, and the table
                // starts in descending direction for it.
                th.AddComponentParameter(1, "SortLabel", "CreatedAtSortDirection");
                th.AddComponentParameter(2, "InitialDirection", SortDirection.Descending);
                th.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, "Начало")));
                th.CloseComponent();
            }));
            header.CloseComponent();

            AddHeaderCell(header, 6, "Пост");
            AddHeaderCell(header, 9, "Продолжительность");
            AddHeaderCell(header, 12, "Пополнения, ₽");
            AddHeaderCell(header, 15, "Списания, ₽");
            AddHeaderCell(header, 18, "Клиент");
            AddHeaderCell(header, 21, "Начальный баланс клиента");
            AddHeaderCell(header, 24, "Итоговый баланс клиента");
            AddHeaderCell(header, 27, "Конец");

            header.OpenComponent<MudTh>(30);
            header.CloseComponent();
        }

        /// <summary>
        /// The cells must stay in the same order and count as BuildSessionsHeader. AddCell
        /// sequences step by 3 because each call reserves three numbers.
        /// </summary>
        private void BuildSessionRow(RenderTreeBuilder row, SessionTable session)
        {
            row.OpenComponent<MudTd>(0);
            // The callback is bound to this component, so Blazor re-renders after the flag flips.
            // BuildSessionDetails then reads the new value and shows or hides the child row.
            row.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
            {
                session.IsShowDetails = !session.IsShowDetails;
            }));
            row.AddAttribute(2, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIcon>(0);
                cell.AddComponentParameter(1, "Icon", session.IsShowDetails ? ExpandedIcon : CollapsedIcon);
                cell.CloseComponent();
            }));
            row.CloseComponent();

            if (IsIdVisible)
                AddCell(row, 3, session.Id);

            AddCell(row, 6, session.CreatedAt.ToCommonFormat());
            AddCell(row, 9, session.PostName);
            AddCell(row, 12, session.Duration.ToMmSs());
            AddCell(row, 15, session.RefillsSum);
            AddCell(row, 18, session.PurchasesSum);
            AddCell(row, 21, session.CustomerName);
            // Money and bonuses are formatted to two decimals in the current culture, for example
            // 150.5 and 20 become "150.50₽/20.00Б".
            AddCell(row, 24, $"{session.StartCustomerBalance:F2}₽/{session.StartCustomerBonuses:F2}Б");
            AddCell(row, 27, $"{session.ResultCustomerBalance:F2}₽/{session.ResultCustomerBonuses:F2}Б");
            AddCell(row, 30, session.ClosedAt.ToCommonFormat());

            row.OpenComponent<MudTd>(33);
            row.AddAttribute(34, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTooltip>(0);
                cell.AddComponentParameter(1, "Text", "Пополнить баланс клиента");
                cell.AddAttribute(2, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudIconButton>(0);
                    tooltip.AddComponentParameter(1, "Icon", RefillIcon);
                    // Each row's lambda captures its own session, so the button passes that row's
                    // item to RefillBalance.
                    tooltip.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RefillBalance(session)));
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }

        /// <summary>
        /// MudTable invokes ChildRowContent for every row, so this early return is the only thing
        /// that hides the details while the row is collapsed.
        /// </summary>
        private void BuildSessionDetails(RenderTreeBuilder childRow, SessionTable session)
        {
            if (!session.IsShowDetails)
                return;

            childRow.OpenComponent<MudTr>(0);
            childRow.AddAttribute(1, "ChildContent", (RenderFragment)(tr =>
            {
                tr.OpenComponent<MudTd>(0);
                tr.AddComponentParameter(1, "colspan", "10");
                tr.AddAttribute(2, "ChildContent", (RenderFragment)(td =>
                {
                    td.OpenComponent<MudPaper>(0);
                    td.AddAttribute(1, "ChildContent", (RenderFragment)(paper =>
                    {
                        // AddCard uses its sequence and the next one, so the second card starts at
                        // 2.
                        AddCard(paper, 0, "Пополнения", content => BuildRefillsTable(content, session));
                        AddCard(paper, 2, "Расходы", content => BuildPurchasesTable(content, session));
                    }));
                    td.CloseComponent();
                }));
                tr.CloseComponent();
            }));
            childRow.CloseComponent();
        }

        /// <summary>
        /// Items is set to the session's refills, while paging and sorting go through
        /// LoadBalanceRefillsItems with the same session. The captured instance is stored on the
        /// session itself, so each expanded row keeps a reference to its own nested table.
        /// </summary>
        private void BuildRefillsTable(RenderTreeBuilder builder, SessionTable session)
        {
            builder.OpenComponent<MudTable<BalanceRefillDto>>(0);
            builder.AddComponentParameter(1, "Items", session.Refills);
            builder.AddComponentParameter(2, "Hover", true);
            builder.AddComponentParameter(3, "Bordered", true);
            builder.AddComponentParameter(4, "Dense", true);
            builder.AddComponentParameter(5, "SelectOnRowClick", false);
            builder.AddComponentParameter(6, "ServerData", new Func<TableState, CancellationToken, Task<TableData<BalanceRefillDto>>>((ts, _) => LoadBalanceRefillsItems(ts, session)));
            builder.AddAttribute(7, "HeaderContent", (RenderFragment)(header =>
            {
                if (IsIdVisible)
                    AddHeaderCell(header, 0, "ID");

                AddHeaderCell(header, 3, "Дата/Время");
                AddHeaderCell(header, 6, "Сумма");
            }));
            builder.AddAttribute(8, "RowTemplate", (RenderFragment<BalanceRefillDto>)(refill => row =>
            {
                // Sequences 0–2 stay reserved for the optional ID cell, matching the spacing in
                // the header fragment above.
                if (IsIdVisible)
                    AddCell(row, 0, refill.Id);

                AddCell(row, 3, refill.RaisedAt.ToCommonFormat());
                AddCell(row, 6, refill.Sum);
            }));
            builder.AddComponentReferenceCapture(9, value => session.RefillsTable = (MudTable<BalanceRefillDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// This mirrors BuildRefillsTable for purchases, adds a pager, and stores its instance in
        /// session.PurchasesTable.
        /// </summary>
        private void BuildPurchasesTable(RenderTreeBuilder builder, SessionTable session)
        {
            builder.OpenComponent<MudTable<PurchaseDto>>(0);
            builder.AddComponentParameter(1, "Items", session.Purchases);
            builder.AddComponentParameter(2, "Hover", true);
            builder.AddComponentParameter(3, "Bordered", true);
            builder.AddComponentParameter(4, "Dense", true);
            builder.AddComponentParameter(5, "SelectOnRowClick", false);
            builder.AddComponentParameter(6, "ServerData", new Func<TableState, CancellationToken, Task<TableData<PurchaseDto>>>((ts, _) => LoadPurchasesItems(ts, session)));
            builder.AddAttribute(7, "HeaderContent", (RenderFragment)(header =>
            {
                if (IsIdVisible)
                    AddHeaderCell(header, 0, "ID");

                AddHeaderCell(header, 3, "Дата/Время");
                AddHeaderCell(header, 6, "Режим");
                AddHeaderCell(header, 9, "Продолжительность");
                AddHeaderCell(header, 12, "Стоимость, ₽");
            }));
            builder.AddAttribute(8, "RowTemplate", (RenderFragment<PurchaseDto>)(purchase => row =>
            {
                if (IsIdVisible)
                    AddCell(row, 0, purchase.Id);

                AddCell(row, 3, purchase.RaisedAt.ToCommonFormat());
                AddCell(row, 6, purchase.Mode);
                AddCell(row, 9, purchase.Duration.ToMmSs());
                // Sum is formatted to two decimals in the current culture, so 12.5 shows as
                // "12.50".
                AddCell(row, 12, purchase.Sum.ToString("F2"));
            }));
            builder.AddAttribute(9, "PagerContent", (RenderFragment)(pager => AddPager(pager, 0)));
            builder.AddComponentReferenceCapture(10, value => session.PurchasesTable = (MudTable<PurchaseDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// This consumes two sequence numbers from the caller's builder, sequence and sequence + 1.
        /// The header and content inside the card use their own fragment numbering, 0 to 3.
        /// </summary>
        private static void AddCard(RenderTreeBuilder builder, int sequence, string title, RenderFragment content)
        {
            builder.OpenComponent<MudCard>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(0);
                card.AddAttribute(1, "ChildContent", (RenderFragment)(cardHeader => cardHeader.AddContent(0, title)));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(2);
                card.AddAttribute(3, "ChildContent", content);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Only sequence and sequence + 1 are used on the caller's builder. sequence + 2 belongs to
        /// the inner fragment's builder, and callers still space their calls by 3.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// AddContent with an object renders the value's ToString result, and a null value renders
        /// as empty text. Formatting of numbers or dates is therefore up to the caller.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, object value)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Unlike AddHeaderCell and AddCell, all three sequence numbers land on the same builder. A
        /// caller that adds frames after the pager must therefore start at sequence + 3 or later.
        /// </summary>
        private static void AddPager(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MudTablePager>(sequence);
            builder.AddComponentParameter(sequence + 1, "InfoFormat", PagerInfoFormat);
            builder.AddComponentParameter(sequence + 2, "RowsPerPageString", RowsPerPageText);
            builder.CloseComponent();
        }
    }
}
