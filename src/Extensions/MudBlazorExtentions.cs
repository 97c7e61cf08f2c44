/*
 * Connects MudBlazor tables and dialogs to the app's query and DTO types. Fill copies a
 * TableState's paging and then its sorting onto a collection query, and ToTable turns a paged
 * result back into TableData. The dialog helpers reduce dialog results to booleans. CopyProperties
 * copies same-named public properties between objects by reflection.
 */
using MudBlazor;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Query;
using BeldeBex.Client.Dialogs;
using System.Reflection;
using System.Threading.Tasks;

namespace BeldeBex.Client.Extensions
{
    public static class MudBlazorExtentions
    {
        public const string PagerFormat = "{first_item}-{last_item} from {all_items}";
        public const string PagerName = "Элементов на странице";

        /// <summary>
        /// SortDirection.None, and any other value, maps to null, meaning no sort on that field.
        /// </summary>
        public static CommonSortDirection? ToCommonSortDirection(this MudBlazor.SortDirection self) => self switch
        {
            MudBlazor.SortDirection.Ascending => CommonSortDirection.Ascending,
            MudBlazor.SortDirection.Descending => CommonSortDirection.Descending,
            _ => null,
        };

        public static TQuery Fill<TQuery>(this TQuery query, TableState ts) where TQuery : GetCollectionQueryBase
            => query.FillPaging(ts).Sort(ts);

        public static TQuery FillPaging<TQuery>(this TQuery query, TableState ts) where TQuery : GetCollectionQueryBase
        {
            // TableState pages start at 0 and the query's start at 1, so table page 0 becomes
            // query page 1.
            query.Page = ts.Page + 1;
            query.ItemsOnPage = ts.PageSize;

            return query;
        }

        public static TQuery Sort<TQuery>(this TQuery query, TableState ts) where TQuery : GetCollectionQueryBase
        {
            // Only the label equal to the name CreatedAtSortDirection is handled. Any other label,
            // including null, leaves the query's sort unchanged.
            switch (ts.SortLabel)
            {
                case nameof(query.CreatedAtSortDirection): query.CreatedAtSortDirection = ts.SortDirection.ToCommonSortDirection(); break;
            }

            return query;
        }

        /// <summary>
        /// Returns true unless the AcceptDialog was cancelled.
        /// </summary>
        public static async Task<bool> ShowWithoutResult(this IDialogService dialogService, string title = "", DialogParameters parameters = null)
            => !(await(await dialogService.ShowAsync<AcceptDialog>(title, parameters)).Result).Canceled;

        public static async Task<bool?> ShowSubmitDialog(this IDialogService dialogService, string title, string message)
            => await dialogService.ShowMessageBox(title, message, "OK", null, "Отмена");

        public static TableData<TItem> ToTable<TItem>(this PageableCollection<TItem> collection) =>
            new TableData<TItem>() { Items = collection.Items, TotalItems = collection.TotalCount };

        public static void CopyProperties(this object source, object destination)
        {
            if (source == null || destination == null) return;

            var destType = destination.GetType();

            foreach (var sourceProp in source.GetType().GetProperties())
            {
                if (!sourceProp.CanRead) continue;

                var destProp = destType.GetProperty(sourceProp.Name);

                if (destProp == null || !destProp.CanWrite) continue;
                // Setters that are private, even when CanWrite is true, and static setters are
                // skipped.
                if (destProp.GetSetMethod(true) is { IsPrivate: true }) continue;
                if ((destProp.GetSetMethod(true).Attributes & MethodAttributes.Static) != 0) continue;
                // Types must be assignable, so a string source can fill an object destination but
                // not the reverse.
                if (!destProp.PropertyType.IsAssignableFrom(sourceProp.PropertyType)) continue;

                destProp.SetValue(destination, sourceProp.GetValue(source, null), null);
            }
        }
    }
}
