/*
 * Renders a company list as a hand-built render tree. A paper strip with a create button sits
 * above a MudTable that fetches its rows page by page through the inherited Load method. The
 * header and row templates emit matching columns; an owner column and the edit and delete buttons
 * appear only for roles at or above Admin. Each row links to the loyalty-group and customer pages
 * with the company Id in the query string. Button clicks go to the inherited Add, Update and
 * Delete handlers, and the rendered table is stored in the inherited Table member.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Organization.Companies;

/// <summary>
/// The router maps the /CompaniesPage path to this component, so links elsewhere must use exactly
/// this path.
/// </summary>
[Route("/CompaniesPage")]
public class CompaniesPage : CompaniesPageModel
{
    /// <summary>
    /// Icons.Material values are SVG markup strings, so this constant can go straight into a
    /// MudIconButton Icon parameter.
    /// </summary>
    private const string LoyaltyGroupsIcon = Icons.Material.Filled.Percent;

    /// <summary>
    /// Sequence numbers are hard-coded literals that keep rising through the method. They let the
    /// renderer diff frames between renders. Frames inside the role checks keep their numbers
    /// whether or not they are emitted, so the frames after them still match up. New frames need
    /// fresh unique literals, not reused or computed ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "mb-2");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudButtonGroup>(3);
            paper.AddAttribute(4, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudButton>(5);
                group.AddComponentParameter(6, "StartIcon", Icons.Material.Filled.Add);
                group.AddComponentParameter(7, "Color", Color.Primary);
                // Because the callback is created with this as receiver, Blazor re-renders this
                // page after Add finishes. Add receives only the label string and no row.
                group.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Add("Добавить")));
                group.AddAttribute(9, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(10, "Создать")));
                group.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n\n");

        builder.OpenComponent<MudTable<CompanyDto>>(12);
        builder.AddComponentParameter(13, "Items", Results.Items);
        builder.AddComponentParameter(14, "Hover", true);
        builder.AddComponentParameter(15, "Bordered", true);
        builder.AddComponentParameter(16, "Dense", true);
        builder.AddComponentParameter(17, "SelectOnRowClick", false);
        // The table calls this on every page, page-size or sort change. The adapter discards the
        // cancellation token MudTable passes, so Load receives only the TableState with the page,
        // page size, sort label and direction.
        builder.AddComponentParameter(18, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CompanyDto>>>((ts, _) => Load(ts)));
        // The empty fragment sets the toolbar slot but renders nothing in it.
        builder.AddAttribute(19, "ToolBarContent", (RenderFragment)(toolbar => { }));
        builder.AddAttribute(20, "HeaderContent", (RenderFragment)(header =>
        {
            // Admin and higher roles get an extra leading owner column; the same
            // threshold is checked again in RowTemplate, so the header and cell counts stay
            // aligned only while both checks use the same value.
            if (CurrentUser.Role >= UserRole.Admin)
            {
                header.OpenComponent<MudTh>(21);
                header.AddAttribute(22, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(23, "Владелец")));
                header.CloseComponent();
            }
            header.OpenComponent<MudTh>(24);
            header.AddAttribute(25, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(26, "Компания")));
            header.CloseComponent();
            header.AddMarkupContent(27, "\n        ");
            header.OpenComponent<MudTh>(28);
            header.AddAttribute(29, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(30, "Регион")));
            header.CloseComponent();
            header.AddMarkupContent(31, "\n        ");
            header.OpenComponent<MudTh>(32);
            header.AddAttribute(33, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(34, "Город")));
            header.CloseComponent();
            header.AddMarkupContent(35, "\n        ");
            header.OpenComponent<MudTh>(36);
            header.AddAttribute(37, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(38, "Адрес")));
            header.CloseComponent();
            header.AddMarkupContent(39, "\n        ");
            header.OpenComponent<MudTh>(40);
            header.AddAttribute(41, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(42, "ИНН")));
            header.CloseComponent();
            header.AddMarkupContent(43, "\n        ");
            header.OpenComponent<MudTh>(44);
            header.AddAttribute(45, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(46, "ОГРН")));
            header.CloseComponent();
            header.AddMarkupContent(47, "\n        ");
            header.OpenComponent<MudTh>(48);
            header.AddAttribute(49, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTableSortLabel<CompanyDto>>(50);
                // This string comes back to Load as TableState.SortLabel when the user sorts by
                // the creation date. Load has to recognise the same text for sorting to take
                // effect.
                cell.AddComponentParameter(51, "SortLabel", "CreatedAtSortDirection");
                // A descending initial direction makes the first Load request arrive already
                // sorted newest first, before the user touches the label.
                cell.AddComponentParameter(52, "InitialDirection", SortDirection.Descending);
                cell.AddAttribute(53, "ChildContent", (RenderFragment)(label => label.AddMarkupContent(54, "\n                Создан\n            ")));
                cell.CloseComponent();
            }));
            header.CloseComponent();
            header.AddMarkupContent(55, "\n        ");
            // The empty header cell stands above the action buttons column. Without it each row
            // would have one more cell than the header.
            header.OpenComponent<MudTh>(56);
            header.CloseComponent();
        }));
        // The template runs once per CompanyDto the table holds. Every cell lambda captures that
        // row's context, so the buttons and links below act on their own company.
        builder.AddAttribute(57, "RowTemplate", (RenderFragment<CompanyDto>)(context => row =>
        {
            if (CurrentUser.Role >= UserRole.Admin)
            {
                row.OpenComponent<MudTd>(58);
                row.AddAttribute(59, "ChildContent", (RenderFragment)(cell => cell.AddContent(60, context.OwnerName)));
                row.CloseComponent();
            }
            row.OpenComponent<MudTd>(61);
            row.AddAttribute(62, "ChildContent", (RenderFragment)(cell => cell.AddContent(63, context.CompanyName)));
            row.CloseComponent();
            row.AddMarkupContent(64, "\n        ");
            row.OpenComponent<MudTd>(65);
            row.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, context.Region)));
            row.CloseComponent();
            row.AddMarkupContent(68, "\n        ");
            row.OpenComponent<MudTd>(69);
            row.AddAttribute(70, "ChildContent", (RenderFragment)(cell => cell.AddContent(71, context.City)));
            row.CloseComponent();
            row.AddMarkupContent(72, "\n        ");
            row.OpenComponent<MudTd>(73);
            row.AddAttribute(74, "ChildContent", (RenderFragment)(cell => cell.AddContent(75, context.Address)));
            row.CloseComponent();
            row.AddMarkupContent(76, "\n        ");
            row.OpenComponent<MudTd>(77);
            row.AddAttribute(78, "ChildContent", (RenderFragment)(cell => cell.AddContent(79, context.Inn)));
            row.CloseComponent();
            row.AddMarkupContent(80, "\n        ");
            row.OpenComponent<MudTd>(81);
            row.AddAttribute(82, "ChildContent", (RenderFragment)(cell => cell.AddContent(83, context.Ogrn)));
            row.CloseComponent();
            row.AddMarkupContent(84, "\n        ");
            row.OpenComponent<MudTd>(85);
            row.AddAttribute(86, "ChildContent", (RenderFragment)(cell => cell.AddContent(87, context.CreatedAt.ToCommonFormat())));
            row.CloseComponent();
            row.AddMarkupContent(88, "\n        ");
            row.OpenComponent<MudTd>(89);
            row.AddAttribute(90, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTooltip>(91);
                cell.AddComponentParameter(92, "Text", "Группы лояльности");
                cell.AddAttribute(93, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudIconButton>(94);
                    tooltip.AddComponentParameter(95, "Icon", LoyaltyGroupsIcon);
                    // With Href set, the icon button renders as a link and navigation happens
                    // without a click handler. The target page must read CompanyId from the query
                    // string.
                    tooltip.AddComponentParameter(96, "Href", $"/LoyaltyGroupsPage?CompanyId={context.Id}");
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
                cell.AddMarkupContent(97, "\n            \n            ");
                cell.OpenComponent<MudTooltip>(98);
                cell.AddComponentParameter(99, "Text", "Клиенты");
                cell.AddAttribute(100, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudIconButton>(101);
                    tooltip.AddComponentParameter(102, "Icon", Icons.Material.Filled.People);
                    // The customers link follows the same pattern as the loyalty-groups link
                    // above, with the same Id parameter.
                    tooltip.AddComponentParameter(103, "Href", $"/CustomersPage?CompanyId={context.Id}");
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
                // Edit and delete are shown only to Admin and higher roles, matching the owner
                // column; the links to loyalty groups and customers appear for every role.
                if (CurrentUser.Role >= UserRole.Admin)
                {
                    cell.OpenComponent<MudIconButton>(104);
                    cell.AddComponentParameter(105, "Icon", Icons.Material.Filled.Edit);
                    // Update gets both a label and the row's CompanyDto. Delete below gets only
                    // the row, so both work on the object the table holds.
                    cell.AddComponentParameter(106, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Update("Изменить", context)));
                    cell.CloseComponent();
                    cell.AddMarkupContent(107, "\n                ");
                    cell.OpenComponent<MudIconButton>(108);
                    cell.AddComponentParameter(109, "Icon", Icons.Material.Filled.Delete);
                    cell.AddComponentParameter(110, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context)));
                    cell.CloseComponent();
                }
            }));
            row.CloseComponent();
        }));
        builder.AddAttribute(111, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(112);
            // MudTablePager fills in these placeholders. For example, page 2 with 10 rows per page
            // out of 25 items reads "11-20 from 25".
            pager.AddComponentParameter(113, "InfoFormat", "{first_item}-{last_item} from {all_items}");
            pager.AddComponentParameter(114, "RowsPerPageString", "Элементов на странице");
            pager.CloseComponent();
        }));
        // The reference is set only once the table instance exists during rendering. Until the
        // first render completes, Table is unassigned and base-class code must not rely on it.
        builder.AddComponentReferenceCapture(115, value => Table = (MudTable<CompanyDto>)value);
        builder.CloseComponent();
    }
}
