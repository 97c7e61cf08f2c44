/*
 * Renders the daily bonus programs admin page by building the Blazor render tree by hand instead
 * of from markup, with data loading and editing handlers inherited from the page model base class.
 * Two cards are emitted: a server-paged table of default programs, and a server-paged table of
 * loyalty groups whose rows expand into a nested table of that group's own programs. Small helper
 * methods emit repeated fragments such as titles, header cells, data cells, edit buttons, pagers
 * and the empty-state alert. Each helper takes a base sequence number and uses a fixed run of
 * numbers after it, so callers leave matching gaps. The current user's role decides whether add
 * and edit buttons and the ID column appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Models;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms
{
    /// <summary>
    /// Routable component; the base class supplies the collections, load callbacks, dialogs and
    /// CurrentUser that the fragments below read on every render.
    /// </summary>
    [Route("/DailyBonuseProgramsPage")]
    public class DailyBonuseProgramsPage : DailyBonuseProgramsPageModel
    {
        /// <summary>
        /// Sequence numbers are literal constants, so the diffing algorithm can match frames
        /// between renders; any new frame needs a number that is unused within the same builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // First card holds the default programs table, with its title emitted by AddTitle at
            // 5..8 and the table built by a separate method.
            builder.OpenComponent<MudCard>(0);
            builder.AddComponentParameter(1, "Class", "mb-2");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(3);
                card.AddAttribute(4, "CardHeaderContent", (RenderFragment)(header => AddTitle(header, 5, "Бонусные программы по-умолчанию")));
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(10);
                card.AddAttribute(11, "ChildContent", (RenderFragment)BuildDefaultProgramsTable);
                card.CloseComponent();
            }));
            builder.CloseComponent();

            // Second card holds the loyalty groups table; its numbers start at 96 to stay clear of
            // the default table's 12..94 range.
            builder.OpenComponent<MudCard>(96);
            builder.AddAttribute(97, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(98);
                card.AddAttribute(99, "CardHeaderContent", (RenderFragment)(header => AddTitle(header, 100, "Бонусные программы для групп лояльности")));
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(105);
                card.AddAttribute(106, "ChildContent", (RenderFragment)BuildGroupsTable);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildDefaultProgramsTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<DailyBonuseProgramDto>>(12);
            builder.AddComponentParameter(13, "Items", DefaultBonusePrograms.Items);
            builder.AddComponentParameter(14, "Hover", true);
            builder.AddComponentParameter(15, "Bordered", true);
            builder.AddComponentParameter(16, "Dense", true);
            builder.AddComponentParameter(17, "Virtualize", true);
            builder.AddComponentParameter(18, "SelectOnRowClick", false);
            // The ServerData callback receives the table's paging and sorting state; the
            // cancellation token is discarded and not passed on to the loader.
            builder.AddComponentParameter(19, "ServerData", new Func<TableState, CancellationToken, Task<TableData<DailyBonuseProgramDto>>>(async (ts, _) => await LoadDefaultBonuseItems(ts)));
            // AddToolBar uses numbers 21 through 28, which is why the header content starts at 29.
            builder.AddAttribute(20, "ToolBarContent", (RenderFragment)(toolBar => AddToolBar(toolBar, 21, AddDefaultBonuseProgram)));
            builder.AddAttribute(29, "HeaderContent", (RenderFragment)(header =>
            {
                AddHeaderCell(header, 30, "Порог, ₽");
                AddHeaderCell(header, 34, "Бонус, ₽");
                AddHeaderCell(header, 38, "Начало действия");
                AddHeaderCell(header, 42, "Окончание действия");
                AddHeaderCell(header, 46, "Действителен, дней");
                AddHeaderCell(header, 50, "Включена");
                // Empty header matches the edit cell that ends each row, so both rows have seven
                // columns.
                header.OpenComponent<MudTh>(54);
                header.CloseComponent();
            }));
            builder.AddAttribute(55, "RowTemplate", (RenderFragment<DailyBonuseProgramDto>)(context => row =>
            {
                AddCell(row, 56, context.Threshold);
                AddCell(row, 60, context.Sum);
                // Around-the-clock programs show a fixed label in the start column and an empty
                // end column instead of formatted times.
                AddCell(row, 64, context.IsAroundTheClock ? "Круглосуточно" : context.From.ToCommonFormat(false));
                AddCell(row, 68, context.IsAroundTheClock ? "" : context.To.ToCommonFormat(false));
                AddCell(row, 72, context.ValidDays);
                AddCell(row, 76, context.IsEnabled ? "Да" : "Нет");
                // The lambda captures the row's item, so the edit handler receives the program of
                // the clicked row; AddEditCell occupies 80 to 84.
                AddEditCell(row, 80, async () => await EditDefaultBonuseProgram(context));
            }));
            builder.AddAttribute(85, "NoRecordsContent", (RenderFragment)(noRecords => AddNoRecords(noRecords, 86)));
            builder.AddAttribute(90, "PagerContent", (RenderFragment)(pager => AddPager(pager, 91, "Items on page")));
            // The captured table instance is stored on the page model after each render, giving
            // the base class a handle to this table.
            builder.AddComponentReferenceCapture(94, value => DefaultBonuseProgramsTable = (MudTable<DailyBonuseProgramDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Groups table where each row can expand into a child row that holds the group's own
        /// programs table.
        /// </summary>
        private void BuildGroupsTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>>(107);
            builder.AddComponentParameter(108, "Items", Results.Items);
            builder.AddComponentParameter(109, "Hover", true);
            builder.AddComponentParameter(110, "Bordered", true);
            builder.AddComponentParameter(111, "Dense", true);
            builder.AddComponentParameter(112, "SelectOnRowClick", false);
            // Load returns the task directly rather than awaiting it in a wrapper; the table state
            // it gets includes the sort label chosen in the header.
            builder.AddComponentParameter(113, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>>>((ts, _) => Load(ts)));
            // Empty toolbar fragment: this table has no add button.
            builder.AddAttribute(114, "ToolBarContent", (RenderFragment)(toolBar => { }));
            builder.AddAttribute(115, "HeaderContent", (RenderFragment)(header =>
            {
                // First header column has no title and sits above the expand arrow cell of each
                // row.
                header.OpenComponent<MudTh>(116);
                header.AddComponentParameter(117, "Style", "width: 80px");
                header.CloseComponent();
                // The ID column is added only for Admin or higher. The row template checks
                // the same condition, so header and cells stay aligned.
                if (CurrentUser.Role >= UserRole.Admin)
                {
                    header.OpenComponent<MudTh>(118);
                    header.AddAttribute(119, "ChildContent", (RenderFragment)(cell => cell.AddContent(120, "ID")));
                    header.CloseComponent();
                }
                AddHeaderCell(header, 121, "Название");
                AddHeaderCell(header, 125, "Описание");
                header.OpenComponent<MudTh>(129);
                header.AddAttribute(130, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTableSortLabel<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>>(131);
                    // The label string is handed to the ServerData callback through
                    // TableState.SortLabel, so Load can recognise a sort on creation time; the
                    // table starts sorted descending.
                    cell.AddComponentParameter(132, "SortLabel", "CreatedAtSortDirection");
                    cell.AddComponentParameter(133, "InitialDirection", SortDirection.Descending);
                    cell.AddAttribute(134, "ChildContent", (RenderFragment)(label => label.AddMarkupContent(135, "Создан")));
                    cell.CloseComponent();
                }));
                header.CloseComponent();
            }));
            builder.AddAttribute(136, "RowTemplate", (RenderFragment<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>)(context => row =>
            {
                row.OpenComponent<MudTd>(137);
                // Clicking the arrow cell flips the group's IsShowPrograms flag; creating the
                // callback with this as receiver makes the page re-render afterwards, so the arrow
                // icon and child row update.
                row.AddComponentParameter(138, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { context.IsShowPrograms = !context.IsShowPrograms; }));
                row.AddAttribute(139, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudIcon>(140);
                    cell.AddComponentParameter(141, "Icon", context.IsShowPrograms ? Icons.Material.Filled.KeyboardArrowDown : Icons.Material.Filled.KeyboardArrowRight);
                    cell.CloseComponent();
                }));
                row.CloseComponent();
                if (CurrentUser.Role >= UserRole.Admin)
                {
                    AddCell(row, 142, context.Id);
                }
                AddCell(row, 145, context.Name);
                AddCell(row, 149, context.Description);
                AddCell(row, 153, context.CreatedAt.ToCommonFormat());
            }));
            // Child content is emitted after each group row; its numbers 157 to 225 come before
            // 226, the pager's start.
            builder.AddAttribute(156, "ChildRowContent", (RenderFragment<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>)(context => childRow =>
            {
                // A collapsed group emits no child row at all, so its nested table is neither
                // built nor loaded.
                if (!context.IsShowPrograms)
                {
                    return;
                }

                childRow.OpenComponent<MudTr>(157);
                childRow.AddAttribute(158, "ChildContent", (RenderFragment)(tr =>
                {
                    tr.OpenComponent<MudTd>(159);
                    // A colspan of 10 exceeds the four or five columns the group row has, so the
                    // nested card spans the full width.
                    tr.AddComponentParameter(160, "colspan", "10");
                    tr.AddAttribute(161, "ChildContent", (RenderFragment)(td =>
                    {
                        td.OpenComponent<MudCard>(162);
                        td.AddComponentParameter(163, "Elevation", 5);
                        td.AddComponentParameter(164, "Outlined", true);
                        td.AddAttribute(165, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(166);
                            // Passing the group context lets the nested table load, add and edit
                            // programs for this group only.
                            card.AddAttribute(167, "ChildContent", (RenderFragment)(content => BuildGroupProgramsTable(content, context)));
                            card.CloseComponent();
                        }));
                        td.CloseComponent();
                    }));
                    tr.CloseComponent();
                }));
                childRow.CloseComponent();
            }));
            builder.AddAttribute(226, "PagerContent", (RenderFragment)(pager => AddPager(pager, 227, "Элементов на странице")));
            // The groups table instance is kept in Table on the page model.
            builder.AddComponentReferenceCapture(230, value => Table = (MudTable<CarWashLoyaltyGroupsTable<DailyBonuseProgramDto>>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds one nested programs table per expanded group; its columns are only bonus, start
        /// and end, without threshold, validity days or enabled flag.
        /// </summary>
        private void BuildGroupProgramsTable(RenderTreeBuilder builder, CarWashLoyaltyGroupsTable<DailyBonuseProgramDto> group)
        {
            builder.OpenComponent<MudTable<DailyBonuseProgramDto>>(168);
            builder.AddComponentParameter(169, "Items", group.Items);
            builder.AddComponentParameter(170, "Hover", true);
            builder.AddComponentParameter(171, "Bordered", true);
            builder.AddComponentParameter(172, "Dense", true);
            builder.AddComponentParameter(173, "SelectOnRowClick", false);
            // LoadItems receives the group along with the table state, so every nested table
            // fetches its own group's programs.
            builder.AddComponentParameter(174, "ServerData", new Func<TableState, CancellationToken, Task<TableData<DailyBonuseProgramDto>>>(async (ts, _) => await LoadItems(ts, group)));
            // The add button is bound to this group, and AddToolBar occupies 176 to 183.
            builder.AddAttribute(175, "ToolBarContent", (RenderFragment)(toolBar => AddToolBar(toolBar, 176, async () => await AddBonuseProgram(group))));
            builder.AddAttribute(184, "HeaderContent", (RenderFragment)(header =>
            {
                AddHeaderCell(header, 185, "Бонус, ₽");
                AddHeaderCell(header, 189, "Начало действия");
                AddHeaderCell(header, 193, "Окончание действия");
                // This empty header pairs with the edit cell of the row template.
                header.OpenComponent<MudTh>(197);
                header.CloseComponent();
            }));
            builder.AddAttribute(198, "RowTemplate", (RenderFragment<DailyBonuseProgramDto>)(item => row =>
            {
                AddCell(row, 199, item.Sum);
                AddCell(row, 203, item.From.ToCommonFormat(false));
                AddCell(row, 207, item.To.ToCommonFormat(false));
                // Both the group and the row item are captured, so the edit handler knows which
                // group the program belongs to.
                AddEditCell(row, 211, async () => await EditBonuseProgram(group, item));
            }));
            builder.AddAttribute(216, "NoRecordsContent", (RenderFragment)(noRecords => AddNoRecords(noRecords, 217)));
            builder.AddAttribute(221, "PagerContent", (RenderFragment)(pager => AddPager(pager, 222, "Items on page")));
            // Each group object keeps a reference to its own nested table, stored again after
            // every render of that group.
            builder.AddComponentReferenceCapture(225, value => group.Table = (MudTable<DailyBonuseProgramDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits an h6 text heading using sequence through sequence + 3.
        /// </summary>
        private static void AddTitle(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudText>(sequence);
            builder.AddComponentParameter(sequence + 1, "Typo", Typo.h6);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(sequence + 3, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits a button group that contains an add button only for Manager or higher; it uses
        /// sequence through sequence + 7, so the caller's next number must be at least sequence +
        /// 8.
        /// </summary>
        private void AddToolBar(RenderTreeBuilder builder, int sequence, Func<Task> onAdd)
        {
            builder.OpenComponent<MudButtonGroup>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(group =>
            {
                // For lower roles the button group still renders, just empty.
                if (CurrentUser.Role >= UserRole.Manager)
                {
                    group.OpenComponent<MudButton>(sequence + 2);
                    group.AddComponentParameter(sequence + 3, "StartIcon", Icons.Material.Filled.Add);
                    group.AddComponentParameter(sequence + 4, "Color", Color.Primary);
                    group.AddComponentParameter(sequence + 5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onAdd));
                    group.AddAttribute(sequence + 6, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(sequence + 7, "Добавить бонусную программу")));
                    group.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits a plain header cell using three numbers; callers space their header cells four
        /// apart.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(sequence + 2, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Value is rendered through AddContent, so numbers and strings are shown as text and a
        /// null value leaves the cell empty.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, object? value)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Always emits the cell so row columns stay aligned with the headers; only the edit icon
        /// inside depends on role. Uses sequence through sequence + 4.
        /// </summary>
        private void AddEditCell(RenderTreeBuilder builder, int sequence, Func<Task> onEdit)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell =>
            {
                // Users below Manager see an empty last column with no edit button.
                if (CurrentUser.Role >= UserRole.Manager)
                {
                    cell.OpenComponent<MudIconButton>(sequence + 2);
                    cell.AddComponentParameter(sequence + 3, "Icon", Icons.Material.Filled.Edit);
                    cell.AddComponentParameter(sequence + 4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onEdit));
                    cell.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Warning alert shown by a table when it has no records; uses four numbers from sequence.
        /// </summary>
        private static void AddNoRecords(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MudAlert>(sequence);
            builder.AddComponentParameter(sequence + 1, "Severity", Severity.Warning);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(alert => alert.AddMarkupContent(sequence + 3, "Нет програм. Добавьте первую.")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Pager with the rows-per-page caption passed by the caller; uses sequence through
        /// sequence + 2.
        /// </summary>
        private static void AddPager(RenderTreeBuilder builder, int sequence, string rowsPerPage)
        {
            builder.OpenComponent<MudTablePager>(sequence);
            // The brace placeholders are filled in by MudTablePager; for example rows 11 to 20 of
            // 45 would read 11-20 from 45.
            builder.AddComponentParameter(sequence + 1, "InfoFormat", "{first_item}-{last_item} from {all_items}");
            builder.AddComponentParameter(sequence + 2, "RowsPerPageString", rowsPerPage);
            builder.CloseComponent();
        }
    }
}
