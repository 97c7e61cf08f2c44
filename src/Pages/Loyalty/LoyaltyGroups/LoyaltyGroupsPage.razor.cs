/*
 * Renders the loyalty groups page and its edit dialog with RenderTreeBuilder calls, on top of
 * model base classes that hold the data and actions. The page shows a create button and a MudTable
 * that fetches each page of rows through ServerData into Load, and it keeps the table instance in
 * Table. The header and row builders add an ID column only for Admin or higher, and edit and
 * delete buttons only for Manager or higher. The dialog edits Command's name and description
 * inside an EditForm and calls HandleValidSubmit only after data annotation validation passes.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Dialogs;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.Loyalty;
using BeldeBex.Common.Extensions;
using BeldeBex.Common.Dto.Users;

namespace BeldeBex.Client.Pages.Loyalty.LoyaltyGroups;

/// <summary>
/// The route makes the page reachable at /LoyaltyGroupsPage; this subclass supplies only markup,
/// and the inherited model supplies state and actions.
/// </summary>
[Route("/LoyaltyGroupsPage")]
public class LoyaltyGroupsPage : LoyaltyGroupsPageModel
{
    /// <summary>
    /// Sequence numbers stay fixed per source position and rise through the code, which Blazor's
    /// diffing relies on. Numbers 21 to 40 belong to BuildHeader and 42 to 65 to BuildRow, so a new
    /// element needs an unused number rather than a renumbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Class", "mb-2");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudButtonGroup>(3);
            paper.AddAttribute(4, "ChildContent", (RenderFragment)(group =>
            {
                group.OpenComponent<MudButton>(5);
                group.AddAttribute(6, "StartIcon", Icons.Material.Filled.Add);
                group.AddAttribute(7, "Color", Color.Primary);
                // Creating the callback with this as receiver makes the page re-render once the
                // awaited Add finishes.
                group.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Add("Добавить")));
                group.AddAttribute(9, "ChildContent", (RenderFragment)(button => button.AddContent(10, "Создать")));
                group.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTable<LoyaltyGroupDto>>(12);
        builder.AddAttribute(13, "Items", Results.Items);
        builder.AddAttribute(14, "Hover", true);
        builder.AddAttribute(15, "Bordered", true);
        builder.AddAttribute(16, "Dense", true);
        builder.AddAttribute(17, "SelectOnRowClick", false);
        // MudTable calls this delegate whenever it needs rows, for example on first render, paging
        // or a sort change. The cancellation token is discarded, so Load receives only the
        // TableState with page, page size, sort label and direction.
        builder.AddAttribute(18, "ServerData", new Func<TableState, CancellationToken, Task<TableData<LoyaltyGroupDto>>>((ts, _) => Load(ts)));
        builder.AddAttribute(19, "ToolBarContent", (RenderFragment)(_ => { }));
        builder.AddAttribute(20, "HeaderContent", (RenderFragment)BuildHeader);
        // Invoked once per item, so each row's cell closures capture their own item, and the edit
        // and delete buttons act on the row that was clicked.
        builder.AddAttribute(41, "RowTemplate", (RenderFragment<LoyaltyGroupDto>)(item => row => BuildRow(row, item)));
        builder.AddAttribute(66, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(67);
            // MudTablePager fills the placeholders; page two of 57 rows at 10 per page reads 11-20
            // from 57.
            pager.AddAttribute(68, "InfoFormat", "{first_item}-{last_item} from {all_items}");
            pager.AddAttribute(69, "RowsPerPageString", "Элементов на странице");
            pager.CloseComponent();
        }));
        // The capture gives the model a handle on the rendered table instance; Table is not set
        // before the table has been rendered.
        builder.AddComponentReferenceCapture(70, value => Table = (MudTable<LoyaltyGroupDto>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Header columns have to match BuildRow one for one. The ID column exists only for Admin
    /// and above, and the same role check is used in both places so the cells stay lined up.
    /// </summary>
    private void BuildHeader(RenderTreeBuilder header)
    {
        if (CurrentUser.Role >= UserRole.Admin)
        {
            header.OpenComponent<MudTh>(21);
            header.AddAttribute(22, "ChildContent", (RenderFragment)(cell => cell.AddContent(23, "ID")));
            header.CloseComponent();
        }

        header.OpenComponent<MudTh>(24);
        header.AddAttribute(25, "ChildContent", (RenderFragment)(cell => cell.AddContent(26, "Название")));
        header.CloseComponent();

        header.OpenComponent<MudTh>(28);
        header.AddAttribute(29, "ChildContent", (RenderFragment)(cell => cell.AddContent(30, "Описание")));
        header.CloseComponent();

        header.OpenComponent<MudTh>(32);
        header.AddAttribute(33, "ChildContent", (RenderFragment)(cell =>
        {
            // The type argument is the table's row type, else the label never joins the table. The
            // sort label string is what Load receives, and Load has to recognise exactly this text.
            cell.OpenComponent<MudTableSortLabel<LoyaltyGroupDto>>(34);
            cell.AddAttribute(35, "SortLabel", "CreatedAtSortDirection");
            // This is the only sortable column; the table starts with this label in descending
            // direction, so the first TableState passed to Load already carries it.
            cell.AddAttribute(36, "InitialDirection", SortDirection.Descending);
            cell.AddAttribute(37, "ChildContent", (RenderFragment)(label => label.AddContent(38, "Создан")));
            cell.CloseComponent();
        }));
        header.CloseComponent();

        // This blank header sits above the action cell, so header and rows keep the same column
        // count even when no buttons are shown.
        header.OpenComponent<MudTh>(40);
        header.CloseComponent();
    }

    /// <summary>
    /// Cells follow header order. For an Admin a row has five cells (ID, name, description,
    /// created, actions), and for lower roles it has four, which matches what BuildHeader emits for
    /// the same user.
    /// </summary>
    private void BuildRow(RenderTreeBuilder row, LoyaltyGroupDto item)
    {
        if (CurrentUser.Role >= UserRole.Admin)
        {
            row.OpenComponent<MudTd>(42);
            row.AddAttribute(43, "ChildContent", (RenderFragment)(cell => cell.AddContent(44, item.Id)));
            row.CloseComponent();
        }

        row.OpenComponent<MudTd>(45);
        row.AddAttribute(46, "ChildContent", (RenderFragment)(cell => cell.AddContent(47, item.Name)));
        row.CloseComponent();

        row.OpenComponent<MudTd>(49);
        row.AddAttribute(50, "ChildContent", (RenderFragment)(cell => cell.AddContent(51, item.Description)));
        row.CloseComponent();

        row.OpenComponent<MudTd>(53);
        row.AddAttribute(54, "ChildContent", (RenderFragment)(cell => cell.AddContent(55, item.CreatedAt.ToCommonFormat())));
        row.CloseComponent();

        row.OpenComponent<MudTd>(57);
        // The action cell is always emitted, even when empty, so it lines up with the blank header
        // cell.
        row.AddAttribute(58, "ChildContent", (RenderFragment)(cell =>
        {
            // Users below Manager get an empty cell; like the Admin check, this comparison relies
            // on the numeric order of the role enum.
            if (CurrentUser.Role >= UserRole.Manager)
            {
                cell.OpenComponent<MudIconButton>(59);
                cell.AddAttribute(60, "Icon", Icons.Material.Filled.Edit);
                cell.AddAttribute(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Update("Изменить", item)));
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(63);
                cell.AddAttribute(64, "Icon", Icons.Material.Filled.Delete);
                cell.AddAttribute(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Delete(item)));
                cell.CloseComponent();
            }
        }));
        row.CloseComponent();
    }
}

/// <summary>
/// Edit dialog for a loyalty group; Command, HandleValidSubmit and Cancel are inherited from
/// UpdateLoyaltyGroupDialogModel.
/// </summary>
public class UpdateLoyaltyGroupDialog : UpdateLoyaltyGroupDialogModel
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<EditForm>(2);
            // EditForm builds its EditContext around Command, so the object bound to the fields is
            // the one validated and handed to HandleValidSubmit through that context.
            content.AddAttribute(3, "Model", Command);
            content.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            content.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(_ => form =>
            {
                // Without this validator the data annotations on Command go unchecked, and
                // OnValidSubmit fires on any submit.
                form.OpenComponent<DataAnnotationsValidator>(6);
                form.CloseComponent();

                form.OpenComponent<MudCard>(8);
                form.AddAttribute(9, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(10);
                    card.AddAttribute(11, "ChildContent", (RenderFragment)(fields =>
                    {
                        fields.OpenComponent<MudTextField<string>>(12);
                        // For ties the field to Command.Name's validation messages; Value and
                        // ValueChanged form a manual two-way binding that writes each keystroke's
                        // committed value straight into Command.
                        fields.AddAttribute(13, "For", (Expression<Func<string>>)(() => Command.Name));
                        fields.AddAttribute(14, "Label", "Название");
                        fields.AddAttribute(15, "Variant", Variant.Outlined);
                        fields.AddAttribute(16, "Value", Command.Name);
                        fields.AddAttribute(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Command.Name = value));
                        fields.CloseComponent();

                        fields.OpenComponent<MudTextField<string>>(19);
                        fields.AddAttribute(20, "For", (Expression<Func<string>>)(() => Command.Description));
                        fields.AddAttribute(21, "Label", "Описание");
                        fields.AddAttribute(22, "Variant", Variant.Outlined);
                        fields.AddAttribute(23, "Value", Command.Description);
                        fields.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Command.Description = value));
                        fields.CloseComponent();
                    }));
                    card.CloseComponent();

                    // The buttons sit inside the EditForm rather than in DialogActions, because a
                    // submit button submits only the form element that contains it; DialogActions
                    // is therefore given an empty fragment.
                    card.OpenComponent<MudCardActions>(26);
                    card.AddAttribute(27, "ChildContent", (RenderFragment)(actions =>
                    {
                        actions.OpenComponent<MudButton>(28);
                        // A plain click button, not a submit, so cancelling skips validation and
                        // leaves HandleValidSubmit uncalled.
                        actions.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                        actions.AddAttribute(30, "ChildContent", (RenderFragment)(button => button.AddContent(31, "Отмена")));
                        actions.CloseComponent();

                        actions.OpenComponent<MudButton>(33);
                        // Submitting triggers EditForm validation, and HandleValidSubmit runs only
                        // when Command passes it.
                        actions.AddAttribute(34, "ButtonType", ButtonType.Submit);
                        actions.AddAttribute(35, "Color", Color.Error);
                        actions.AddAttribute(36, "ChildContent", (RenderFragment)(button => button.AddContent(37, "Сохранить")));
                        actions.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                form.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(38, "DialogActions", (RenderFragment)(_ => { }));
        builder.CloseComponent();
    }
}
