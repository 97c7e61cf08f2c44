/*
 * Renders a page of two MudBlazor cards: a table of default daily discount programs, and a table
 * of loyalty groups whose rows expand into nested tables of each group's own programs. Each table
 * gets its rows through a ServerData callback that calls a loader on the base model:
 * LoadDefaultDiscountItems, Load or LoadItems. Table references are stored back on the model
 * (DefaultDiscountProgramsTable, Table and each group's Table) so its code can reach the live
 * tables. Add and edit buttons call model methods and show only for Manager or higher, the group
 * ID column only for Admin or higher, and each group's IsShowPrograms flag decides whether its
 * nested table renders.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BeldeBex.Client.Models;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Loyalty.DailyDiscountPrograms;

/// <summary>
/// The page is served at this route. The current user, the loaders, the handlers and the table
/// fields all come from the inherited DailyDiscountProgramsPageModel; this class only describes the
/// markup.
/// </summary>
[Route("/DailyDiscountProgramsPage")]
public class DailyDiscountProgramsPage : DailyDiscountProgramsPageModel
{
    /// <summary>
    /// Builds the UI tree by hand, so each Open call must be matched by its Close. Each integer
    /// argument is a fixed sequence number that Blazor's diff uses to match frames between renders.
    /// A frame keeps its number whether or not an if-branch around it runs, so the numbers must
    /// stay literal and must not be computed or reordered at runtime.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // First card, for the default programs; the "mb-2" spacing class adds a bottom margin that
        // separates it from the second card.
        __builder.OpenComponent<global::MudBlazor.MudCard>(0);
        __builder.AddComponentParameter(1, "Class", "mb-2");
        __builder.AddAttribute(2, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudCardHeader>(3);
            __builder2.AddAttribute(4, "CardHeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudText>(5);
                __builder3.AddComponentParameter(6, "Typo", global::MudBlazor.Typo.h6);
                __builder3.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // Header text reads "Default discount programs".
                    __builder4.AddMarkupContent(8, "Скидочные программы по-умолчанию");
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            // Whitespace text nodes like this one only reproduce source indentation between
            // sibling elements.
            __builder2.AddMarkupContent(9, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudCardContent>(10);
            __builder2.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                // The table's row type is DailyDiscountProgramDto, so the context in its
                // RowTemplate is a single program.
                __builder3.OpenComponent<global::MudBlazor.MudTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>(12);
                __builder3.AddComponentParameter(13, "Items", DefaultDiscountPrograms.Items);
                __builder3.AddComponentParameter(14, "Hover", true);
                __builder3.AddComponentParameter(15, "Bordered", true);
                __builder3.AddComponentParameter(16, "Dense", true);
                // Virtualize renders only the rows near the viewport. Of the three tables on this
                // page, only this one sets it.
                __builder3.AddComponentParameter(17, "Virtualize", true);
                // With SelectOnRowClick off, clicking a row does not select it, so the only row
                // action is the edit button.
                __builder3.AddComponentParameter(18, "SelectOnRowClick", false);
                // The table calls LoadDefaultDiscountItems for each page, passing the TableState
                // that holds the page index, page size and sort. The lambda discards its
                // cancellation token, so the loader never receives one.
                __builder3.AddComponentParameter(19, "ServerData", (global::System.Func<global::MudBlazor.TableState, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<global::MudBlazor.TableData<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>>)(async (global::MudBlazor.TableState ts, global::System.Threading.CancellationToken _) => { return await LoadDefaultDiscountItems(ts); }));
                __builder3.AddAttribute(20, "ToolBarContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // The button group is rendered for every role, even when the role check below
                    // hides its only button, so lower roles get an empty toolbar.
                    __builder4.OpenComponent<global::MudBlazor.MudButtonGroup>(21);
                    __builder4.AddAttribute(22, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // The role check compares the numeric values of the enum, so Manager and
                        // every role with a higher value see the add button. Reordering
                        // UserRole changes who can add programs.
                        if (CurrentUser.Role >= UserRole.Manager)
                        {
                            __builder5.OpenComponent<global::MudBlazor.MudButton>(23);
                            __builder5.AddComponentParameter(24, "StartIcon", Icons.Material.Filled.Add);
                            __builder5.AddComponentParameter(25, "Color", global::MudBlazor.Color.Primary);
                            // The callback is created with this page as its receiver, so Blazor
                            // re-renders the page after AddDefaultDiscountProgram finishes.
                            __builder5.AddComponentParameter(26, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddDefaultDiscountProgram));
                            __builder5.AddAttribute(27, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) =>
                            {
                                __builder6.AddMarkupContent(28, "Добавить скидочную программу");
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.AddAttribute(29, "HeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(30);
                    __builder4.AddAttribute(31, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // Header cells are matched to row cells by position: these four headers
                        // line up with the four MudTd cells in RowTemplate. Adding a column means
                        // adding a header here and a cell there.
                        __builder5.AddMarkupContent(32, "Скидка, %");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(33, "\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(34);
                    __builder4.AddAttribute(35, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddMarkupContent(36, "Начало действия");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(37, "\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(38);
                    __builder4.AddAttribute(39, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddMarkupContent(40, "Окончание действия");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(41, "\n                ");
                    // This empty header sits over the edit button column. It is rendered for every
                    // role, while the button beneath it shows only for Manager or higher, so lower
                    // roles see an empty last column.
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(42);
                    __builder4.CloseComponent();
                }
                ));
                __builder3.AddAttribute(43, "RowTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>)((context) => (__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(44);
                    __builder4.AddAttribute(45, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // Here context is the DailyDiscountProgramDto of the current row.
                        __builder5.AddContent(46, context.Percent);
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(47, "\n                    ");
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(48);
                    __builder4.AddAttribute(49, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // From and To are formatted with ToCommonFormat(false). Unlike the nested
                        // tables, this table does not check IsAroundTheClock before showing them.
                        __builder5.AddContent(50, context.From.ToCommonFormat(false));
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(51, "\n                    ");
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(52);
                    __builder4.AddAttribute(53, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddContent(54, context.To.ToCommonFormat(false));
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(55, "\n                    ");
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(56);
                    __builder4.AddAttribute(57, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // This uses the same Manager threshold as the add button. The cell itself
                        // always renders, so the row keeps four cells to match its four headers.
                        if (CurrentUser.Role >= UserRole.Manager)
                        {
                            __builder5.OpenComponent<global::MudBlazor.MudIconButton>(58);
                            __builder5.AddComponentParameter(59, "Icon", Icons.Material.Filled.Edit);
                            // The lambda captures this row's context, so each edit button passes
                            // the program on its own row.
                            __builder5.AddComponentParameter(60, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await EditDefaultDiscountProgram(context)));
                            __builder5.CloseComponent();
                        }
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                // Shown when the loaded page holds no rows. The text reads "No programs. Add the
                // first one."
                __builder3.AddAttribute(61, "NoRecordsContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudAlert>(62);
                    __builder4.AddComponentParameter(63, "Severity", global::MudBlazor.Severity.Warning);
                    __builder4.AddAttribute(64, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddMarkupContent(65, "Нет програм. Добавьте первую.");
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.AddAttribute(66, "PagerContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudTablePager>(67);
                    // MudTablePager fills the {first_item}, {last_item} and {all_items}
                    // placeholders; for example, the second page of 10 rows out of 23 reads "11-20
                    // from 23".
                    __builder4.AddComponentParameter(68, "InfoFormat", "{first_item}-{last_item} from {all_items}");
                    __builder4.AddComponentParameter(69, "RowsPerPageString", "Items on page");
                    __builder4.CloseComponent();
                }
                ));
                // Blazor assigns the reference after rendering, so DefaultDiscountProgramsTable is
                // still null while the first render runs. It is assigned again whenever the table
                // instance is recreated.
                __builder3.AddComponentReferenceCapture(70, (__value) => {
                    DefaultDiscountProgramsTable = (global::MudBlazor.MudTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>)__value;
                }
                );
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(71, "\n");
        // Second card, for loyalty groups, each with its own list of daily discount programs.
        __builder.OpenComponent<global::MudBlazor.MudCard>(72);
        __builder.AddAttribute(73, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudCardHeader>(74);
            __builder2.AddAttribute(75, "CardHeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudText>(76);
                __builder3.AddComponentParameter(77, "Typo", global::MudBlazor.Typo.h6);
                __builder3.AddAttribute(78, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // Header text reads "Discount programs for loyalty groups".
                    __builder4.AddMarkupContent(79, "Скидочные программы для групп лояльности");
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(80, "\n    ");
            __builder2.OpenComponent<global::MudBlazor.MudCardContent>(81);
            __builder2.AddAttribute(82, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                // Each row is a CarWashLoyaltyGroupsTable<DailyDiscountProgramDto> wrapper. It
                // carries Id, Name, Description, CreatedAt, the group's program Items, the
                // IsShowPrograms flag and a Table slot for the nested table.
                __builder3.OpenComponent<global::MudBlazor.MudTable<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>>(83);
                __builder3.AddComponentParameter(84, "Items", Results.Items);
                __builder3.AddComponentParameter(85, "Hover", true);
                __builder3.AddComponentParameter(86, "Bordered", true);
                __builder3.AddComponentParameter(87, "Dense", true);
                __builder3.AddComponentParameter(88, "SelectOnRowClick", false);
                // Load's task is returned directly, with no async wrapper. As in the first table,
                // the cancellation token is not passed on.
                __builder3.AddComponentParameter(89, "ServerData", (global::System.Func<global::MudBlazor.TableState, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<global::MudBlazor.TableData<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>>>)((ts, _) => Load(ts)));
                // The toolbar is declared but renders nothing.
                __builder3.AddAttribute(90, "ToolBarContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                }
                ));
                __builder3.AddAttribute(91, "HeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    // The unlabelled 80px header sits over the expand/collapse arrow cell, the
                    // first cell of each group row.
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(92);
                    __builder4.AddComponentParameter(93, "Style", "width: 80px");
                    __builder4.CloseComponent();
                    // Admin or higher get an extra ID column. The same check guards the ID cell in
                    // RowTemplate; the two checks must change together, or every later cell moves
                    // under the wrong header.
                    if (CurrentUser.Role >= UserRole.Admin)
                    {
                        __builder4.OpenComponent<global::MudBlazor.MudTh>(94);
                        __builder4.AddAttribute(95, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            __builder5.AddContent(96, "ID");
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(97);
                    __builder4.AddAttribute(98, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddMarkupContent(99, "Название");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(100, "\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(101);
                    __builder4.AddAttribute(102, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddMarkupContent(103, "Описание");
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(104, "\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudTh>(105);
                    __builder4.AddAttribute(106, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // The sort label is typed with the table's row type, the group wrapper,
                        // else it never joins the table and clicks do not sort.
                        __builder5.OpenComponent<global::MudBlazor.MudTableSortLabel<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>>(107);
                        // Clicking the label makes the table call Load again, with
                        // TableState.SortLabel set to this string and the new direction, so this
                        // exact text is all that ties the column to Load's sorting. With
                        // InitialDirection set to Descending, the first Load already asks for a
                        // descending sort on this label.
                        __builder5.AddComponentParameter(108, "SortLabel", "CreatedAtSortDirection");
                        __builder5.AddComponentParameter(109, "InitialDirection", global::MudBlazor.SortDirection.Descending);
                        __builder5.AddAttribute(110, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) =>
                        {
                            // Column title "Created"; the surrounding whitespace is part of the
                            // label content.
                            __builder6.AddMarkupContent(111, "\n                        Создан\n                    ");
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                // In this template, context is the group wrapper, not a program.
                __builder3.AddAttribute(112, "RowTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>)((context) => (__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(113);
                    // Clicking the arrow cell flips IsShowPrograms on this group object. Because
                    // the callback's receiver is the page, the page then re-renders and
                    // ChildRowContent shows or hides the nested table. The flag lives on the row
                    // object, so it lasts only as long as that object does.
                    __builder4.AddComponentParameter(114, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => { context.IsShowPrograms = !context.IsShowPrograms; }));
                    __builder4.AddAttribute(115, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.OpenComponent<global::MudBlazor.MudIcon>(116);
                        // The arrow points down when the group is expanded and right when it is
                        // collapsed.
                        __builder5.AddComponentParameter(117, "Icon", context.IsShowPrograms ? Icons.Material.Filled.KeyboardArrowDown : Icons.Material.Filled.KeyboardArrowRight);
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                    if (CurrentUser.Role >= UserRole.Admin)
                    {
                        __builder4.OpenComponent<global::MudBlazor.MudTd>(118);
                        __builder4.AddAttribute(119, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            // This cell exists only under the Admin check, matching the
                            // conditional ID header.
                            __builder5.AddContent(120, context.Id);
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(121);
                    __builder4.AddAttribute(122, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddContent(123, context.Name);
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(124, "\n                    ");
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(125);
                    __builder4.AddAttribute(126, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        __builder5.AddContent(127, context.Description);
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(128, "\n                    ");
                    __builder4.OpenComponent<global::MudBlazor.MudTd>(129);
                    __builder4.AddAttribute(130, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                    {
                        // CreatedAt is formatted with ToCommonFormat's default argument, while the
                        // program time columns pass false.
                        __builder5.AddContent(131, context.CreatedAt.ToCommonFormat());
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                // Rendered after each group row. It emits nothing while IsShowPrograms is false,
                // so a collapsed group has no nested table and LoadItems is not called for it.
                __builder3.AddAttribute(132, "ChildRowContent", (global::Microsoft.AspNetCore.Components.RenderFragment<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>)((context) => (__builder4) =>
                {
                    if (context.IsShowPrograms)
                    {
                        __builder4.OpenComponent<global::MudBlazor.MudTr>(133);
                        __builder4.AddAttribute(134, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) =>
                        {
                            __builder5.OpenComponent<global::MudBlazor.MudTd>(135);
                            // A colspan of 10 is more than the group table's four columns (five
                            // with the Admin ID column), so the nested card stretches across the
                            // whole row.
                            __builder5.AddComponentParameter(136, "colspan", "10");
                            __builder5.AddAttribute(137, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) =>
                            {
                                __builder6.OpenComponent<global::MudBlazor.MudCard>(138);
                                __builder6.AddComponentParameter(139, "Elevation", 5);
                                __builder6.AddComponentParameter(140, "Outlined", true);
                                __builder6.AddAttribute(141, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<global::MudBlazor.MudCardContent>(142);
                                    __builder7.AddAttribute(143, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder8) =>
                                    {
                                        // Nested table of one group's programs. It is given
                                        // context.Items and loads its pages through LoadItems for
                                        // that group.
                                        __builder8.OpenComponent<global::MudBlazor.MudTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>(144);
                                        __builder8.AddComponentParameter(145, "Items", context.Items);
                                        __builder8.AddComponentParameter(146, "Hover", true);
                                        __builder8.AddComponentParameter(147, "Bordered", true);
                                        __builder8.AddComponentParameter(148, "Dense", true);
                                        __builder8.AddComponentParameter(149, "SelectOnRowClick", false);
                                        // The closure captures the group object, so every expanded
                                        // group's table loads its own programs; two expanded
                                        // groups call LoadItems with two different contexts.
                                        __builder8.AddComponentParameter(150, "ServerData", (global::System.Func<global::MudBlazor.TableState, global::System.Threading.CancellationToken, global::System.Threading.Tasks.Task<global::MudBlazor.TableData<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>>)(async (global::MudBlazor.TableState ts, global::System.Threading.CancellationToken _) => { return await LoadItems(ts, context); }));
                                        __builder8.AddAttribute(151, "ToolBarContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) =>
                                        {
                                            __builder9.OpenComponent<global::MudBlazor.MudButtonGroup>(152);
                                            __builder9.AddAttribute(153, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                if (CurrentUser.Role >= UserRole.Manager)
                                                {
                                                    __builder10.OpenComponent<global::MudBlazor.MudButton>(154);
                                                    __builder10.AddComponentParameter(155, "StartIcon", Icons.Material.Filled.Add);
                                                    __builder10.AddComponentParameter(156, "Color", global::MudBlazor.Color.Primary);
                                                    // AddDiscountProgram receives the group whose panel
                                                    // holds the button.
                                                    __builder10.AddComponentParameter(157, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await AddDiscountProgram(context)));
                                                    __builder10.AddAttribute(158, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder11) =>
                                                    {
                                                        __builder11.AddMarkupContent(159, "Добавить скидочную программу");
                                                    }
                                                    ));
                                                    __builder10.CloseComponent();
                                                }
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                        }
                                        ));
                                        // Five headers: percent, start, end, enabled, and an empty
                                        // one over the edit column. They must stay in step with
                                        // the five cells of the RowTemplate below.
                                        __builder8.AddAttribute(160, "HeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) =>
                                        {
                                            __builder9.OpenComponent<global::MudBlazor.MudTh>(161);
                                            __builder9.AddAttribute(162, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddMarkupContent(163, "Скидка, %");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(164, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTh>(165);
                                            __builder9.AddAttribute(166, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddMarkupContent(167, "Начало действия");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(168, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTh>(169);
                                            __builder9.AddAttribute(170, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddMarkupContent(171, "Окончание действия");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(172, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTh>(173);
                                            __builder9.AddAttribute(174, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddMarkupContent(175, "Включена");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(176, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTh>(177);
                                            __builder9.CloseComponent();
                                        }
                                        ));
                                        // Here items_context is the program row, while context
                                        // still refers to the enclosing group because the inner
                                        // lambda closes over it.
                                        __builder8.AddAttribute(178, "RowTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>)((items_context) => (__builder9) =>
                                        {
                                            __builder9.OpenComponent<global::MudBlazor.MudTd>(179);
                                            __builder9.AddAttribute(180, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddContent(181, items_context.Percent);
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(182, "\n                                                ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTd>(183);
                                            __builder9.AddAttribute(184, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                // For an around-the-clock program, this cell shows
                                                // "Круглосуточно" ("around the clock") instead of
                                                // From, and the end cell below is left empty. The
                                                // flag overrides both times: a program with
                                                // IsAroundTheClock set and From 08:00 shows only
                                                // that word.
                                                __builder10.AddContent(185, items_context.IsAroundTheClock ? "Круглосуточно" : items_context.From.ToCommonFormat(false));
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(186, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTd>(187);
                                            __builder9.AddAttribute(188, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                __builder10.AddContent(189, items_context.IsAroundTheClock ? "" : items_context.To.ToCommonFormat(false));
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(190, "\n                                                ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTd>(191);
                                            __builder9.AddAttribute(192, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                // IsEnabled shows as "Да" or "Нет" ("yes" or "no").
                                                __builder10.AddContent(193, items_context.IsEnabled ? "Да" : "Нет");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(194, "\n                                            ");
                                            __builder9.OpenComponent<global::MudBlazor.MudTd>(195);
                                            __builder9.AddAttribute(196, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                if (CurrentUser.Role >= UserRole.Manager)
                                                {
                                                    __builder10.OpenComponent<global::MudBlazor.MudIconButton>(197);
                                                    __builder10.AddComponentParameter(198, "Icon", Icons.Material.Filled.Edit);
                                                    // The edit handler receives both the group and the
                                                    // program, so it has the group whose list the
                                                    // program was loaded into.
                                                    __builder10.AddComponentParameter(199, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () => await EditDiscountProgram(context, items_context)));
                                                    __builder10.CloseComponent();
                                                }
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                        }
                                        ));
                                        __builder8.AddAttribute(200, "NoRecordsContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) =>
                                        {
                                            __builder9.OpenComponent<global::MudBlazor.MudAlert>(201);
                                            __builder9.AddComponentParameter(202, "Severity", global::MudBlazor.Severity.Warning);
                                            __builder9.AddAttribute(203, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder10) =>
                                            {
                                                // The same empty-list warning as the default table,
                                                // shown per group when LoadItems returns no rows.
                                                __builder10.AddMarkupContent(204, "Нет програм. Добавьте первую.");
                                            }
                                            ));
                                            __builder9.CloseComponent();
                                        }
                                        ));
                                        __builder8.AddAttribute(205, "PagerContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder9) =>
                                        {
                                            __builder9.OpenComponent<global::MudBlazor.MudTablePager>(206);
                                            // This pager pages only this group's programs. Each
                                            // expanded group keeps its own page state, separate
                                            // from the outer group pager.
                                            __builder9.AddComponentParameter(207, "InfoFormat", "{first_item}-{last_item} from {all_items}");
                                            __builder9.AddComponentParameter(208, "RowsPerPageString", "Items on page");
                                            __builder9.CloseComponent();
                                        }
                                        ));
                                        // The nested table's reference is stored on its own group
                                        // object, so model code can reach each expanded group's
                                        // table separately. As with the other references, it is
                                        // assigned only after rendering.
                                        __builder8.AddComponentReferenceCapture(209, (__value) => {
                                            context.Table = (global::MudBlazor.MudTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>)__value;
                                        }
                                        );
                                        __builder8.CloseComponent();
                                    }
                                    ));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                }
                ));
                __builder3.AddAttribute(210, "PagerContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudTablePager>(211);
                    __builder4.AddComponentParameter(212, "InfoFormat", "{first_item}-{last_item} from {all_items}");
                    // The outer pager pages through groups only. Its rows-per-page label reads
                    // "Items per page".
                    __builder4.AddComponentParameter(213, "RowsPerPageString", "Элементов на странице");
                    __builder4.CloseComponent();
                }
                ));
                // Stored in Table, the model's field for the group table. Like the other
                // references, it is set only after rendering.
                __builder3.AddComponentReferenceCapture(214, (__value) => {
                    Table = (global::MudBlazor.MudTable<global::BeldeBex.Client.Models.CarWashLoyaltyGroupsTable<global::BeldeBex.Common.Dto.Loyalty.DailyDiscountProgramDto>>)__value;
                }
                );
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
