/*
 * Renders the customer list page in code rather than markup: a summary panel with a back link,
 * company totals and a create button, followed by a server-paged MudTable of customers. The
 * customer data, company totals, current user and the Add, Update and RefillBalance actions all
 * come from the inherited CustomersPageModel, and this class only wires them into MudBlazor
 * components. The table fetches each page through the inherited Load method. The header and row
 * builders apply the same role check so their columns stay aligned. Small static helpers emit the
 * repeated cells and texts, and each helper takes a fixed block of sequence numbers.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BeldeBex.Client.Extensions;
using BeldeBex.Common.CQRS.Customers;
using BeldeBex.Common.CQRS.Users;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Users;
using BeldeBex.Common.Extensions;
using MudBlazor;

namespace BeldeBex.Client.Pages.Organization.Customers;

/// <summary>
/// The Route attribute on a plain component class makes it routable at this path, just like a
/// .razor page.
/// </summary>
[Route("/CustomersPage")]
public class CustomersPage : CustomersPageModel
{
    private const string BackIcon = Icons.Material.Filled.ArrowBack;
    private const string RefillIcon = Icons.Material.Filled.Money;
    private const string EditIcon = Icons.Material.Filled.Edit;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "mb-2");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildSummary);
        builder.CloseComponent();

        // The table pages on the server. ServerData is called with the current TableState (page,
        // page size and sort label), and the cancellation token is dropped before Load is called.
        builder.OpenComponent<MudTable<CustomerDto>>(3);
        builder.AddComponentParameter(4, "Items", Results.Items);
        builder.AddComponentParameter(5, "Hover", true);
        builder.AddComponentParameter(6, "Bordered", true);
        builder.AddComponentParameter(7, "Dense", true);
        builder.AddComponentParameter(8, "SelectOnRowClick", false);
        builder.AddComponentParameter(9, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CustomerDto>>>((ts, _) => Load(ts)));
        builder.AddAttribute(10, "ToolBarContent", (RenderFragment)(_ => { }));
        builder.AddAttribute(11, "HeaderContent", (RenderFragment)BuildHeader);
        builder.AddAttribute(12, "RowTemplate", (RenderFragment<CustomerDto>)BuildRow);
        builder.AddAttribute(13, "PagerContent", (RenderFragment)BuildPager);
        // Hands the rendered table instance to the inherited Table member. It is assigned only
        // after the component has rendered, so it is not set during the first BuildRenderTree
        // pass.
        builder.AddComponentReferenceCapture(14, component => Table = (MudTable<CustomerDto>)component);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers in this frame run from 0 to 12. Each AddText call takes two numbers, so the
    /// three totals use 5, 7 and 9, and the button group starts at 11.
    /// </summary>
    private void BuildSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTooltip>(0);
        builder.AddComponentParameter(1, "Text", "Назад");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIconButton>(0);
            content.AddComponentParameter(1, "Icon", BackIcon);
            content.AddComponentParameter(2, "Href", "CompaniesPage");
            content.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "margin: 0 0 0 20px");
        // While Company is null the div stays empty, but its numbers are still reserved, so the
        // frames after it keep stable sequence values.
        if (Company != null)
        {
            AddText(builder, 5, "Всего клиентов : ", Company.NumberOfCustomers);
            // F0 rounds to whole units in the current culture, so 1234.56 shows as 1235.
            AddText(builder, 7, "Общий баланс клиентов : ", Company.CustomersBalance.ToString("F0"));
            AddText(builder, 9, "Общие бонусы клиентов : ", Company.CustomersBonuses.ToString("F0"));
        }
        builder.CloseElement();

        builder.OpenComponent<MudButtonGroup>(11);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(group =>
        {
            group.OpenComponent<MudButton>(0);
            group.AddComponentParameter(1, "StartIcon", Icons.Material.Filled.Add);
            group.AddComponentParameter(2, "Color", Color.Primary);
            group.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Add("Добавить")));
            group.AddAttribute(4, "ChildContent", (RenderFragment)(button => button.AddMarkupContent(0, "Создать")));
            group.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildHeader(RenderTreeBuilder builder)
    {
        // Relies on the ordering of the UserRole values, so Admin and any higher role see the Id
        // column. BuildRow repeats the same check so the header and body column counts match.
        if (CurrentUser.Role >= UserRole.Admin)
        {
            AddHeaderCell(builder, 0, "Id");
        }
        AddHeaderCell(builder, 2, "Имя пользователя");
        AddHeaderCell(builder, 4, "Имя");
        AddHeaderCell(builder, 6, "Фамилия");
        AddHeaderCell(builder, 8, "Телеграм chat id");
        AddHeaderCell(builder, 10, "Баланс");
        AddHeaderCell(builder, 12, "Бонусы");
        AddHeaderCell(builder, 14, "Скидка");
        AddHeaderCell(builder, 16, "Группа лояльности");

        // Only the creation column is sortable. Its SortLabel string reaches Load through
        // TableState.SortLabel, and the table starts sorted descending on it.
        builder.OpenComponent<MudTh>(18);
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTableSortLabel<CustomerDto>>(0);
            content.AddComponentParameter(1, "SortLabel", "CreatedAtSortDirection");
            content.AddComponentParameter(2, "InitialDirection", SortDirection.Descending);
            content.AddAttribute(3, "ChildContent", (RenderFragment)(label => label.AddContent(0, "Создан")));
            content.CloseComponent();
        }));
        builder.CloseComponent();

        // Empty header above the action column, which each row renders at sequence 20.
        builder.OpenComponent<MudTh>(20);
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns one fragment per customer. The lambdas below capture that customer, so each row's
    /// buttons act on their own record.
    /// </summary>
    private RenderFragment BuildRow(CustomerDto customer) => builder =>
    {
        if (CurrentUser.Role >= UserRole.Admin)
        {
            AddCell(builder, 0, customer.Id);
        }
        AddCell(builder, 2, customer.User.UserName);
        AddCell(builder, 4, customer.User.FirstName);
        AddCell(builder, 6, customer.User.LastName);
        AddCell(builder, 8, customer.User.TelegramChatId);
        // Money columns use F2, so 10.5 renders as 10.50.
        AddCell(builder, 10, customer.Sum.ToString("F2"));
        AddCell(builder, 12, customer.Bonuses.ToString("F2"));
        AddCell(builder, 14, customer.Discount.ToString("F2"));
        AddCell(builder, 16, customer.LoyaltyGroupName);
        AddCell(builder, 18, customer.CreatedAt.ToCommonFormat());

        builder.OpenComponent<MudTd>(20);
        builder.AddAttribute(21, "ChildContent", (RenderFragment)(content =>
        {
            // AddActionButton takes three sequence numbers, so the two buttons start at 0 and 3.
            AddActionButton(content, 0, "Пополнить баланс", RefillIcon, () => RefillBalance(customer));
            AddActionButton(content, 3, "Изменить", EditIcon, () => Update("Изменить", customer));
        }));
        builder.CloseComponent();
    };

    private static void BuildPager(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTablePager>(0);
        // The pager replaces the brace placeholders with the visible range and the total count,
        // for example 11-20 from 57.
        builder.AddComponentParameter(1, "InfoFormat", "{first_item}-{last_item} from {all_items}");
        builder.AddComponentParameter(2, "RowsPerPageString", "Элементов на странице");
        builder.CloseComponent();
    }

    /// <summary>
    /// The caption and value are added as separate content nodes, so a null value renders only the
    /// caption.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, string caption, object? value)
    {
        builder.OpenComponent<MudText>(sequence);
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(0, caption);
            content.AddContent(1, value);
        }));
        builder.CloseComponent();
    }

    private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
    {
        builder.OpenComponent<MudTh>(sequence);
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(content => content.AddContent(0, title)));
        builder.CloseComponent();
    }

    private static void AddCell(RenderTreeBuilder builder, int sequence, object? value)
    {
        builder.OpenComponent<MudTd>(sequence);
        builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(content => content.AddContent(0, value)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Unlike the other helpers this is an instance method, because EventCallback.Factory.Create
    /// needs this page as its receiver so the page re-renders after onClick completes.
    /// </summary>
    private void AddActionButton(RenderTreeBuilder builder, int sequence, string tooltip, string icon, Func<Task> onClick)
    {
        builder.OpenComponent<MudTooltip>(sequence);
        builder.AddComponentParameter(sequence + 1, "Text", tooltip);
        builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudIconButton>(0);
            content.AddComponentParameter(1, "Icon", icon);
            content.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
