using System.Collections.Generic;

namespace Norlerex.Mvc.Telerik.Extensions.HtmlHelper.Kendo.Grid
{
    /// <summary>
    /// Carries the settings a grid's script needs; box and script names are derived from GridName,
    /// so they change with it.
    /// </summary>
    public class GridScriptModel
    {
        /// <summary>
        /// the name of the kendo grid
        /// </summary>
        public string GridName { get; set; }

        /// <summary>
        /// has a search filter for the grid, to get the name use SearchBoxName
        /// </summary>
        public bool HasSearchFilter { get; set; }

        /// <summary>
        /// has a date filter for the grid, to get the name use DateFilterBoxName and the field name from DateFilterFieldName
        /// </summary>
        public bool HasDateFilter { get; set; }
        /// <summary>
        /// For a grid named "Orders" this gives "OrdersSearchFilter"; the page must use the same id
        /// for the search input.
        /// </summary>
        public string SearchBoxName => GridName + "SearchFilter";
        public string ScriptName => GridName + "Script";
        /// <summary>
        /// For "Orders" this gives "OrdersDateFilter", read together with DateFilterFieldName.
        /// </summary>
        public string DateFilterBoxName => GridName + "DateFilter";
        public string DateFilterFieldName { get; set; }
        public bool HasLanguageFilter { get; set; }
        public string LanguageFilterFieldName { get; set; }
        /// <summary>
        /// Unlike the other box names, this one is not derived and must be supplied.
        /// </summary>
        public string LanguageFilterBoxName { get; set; }

        /// <summary>
        /// Leaves the language filter off and its names null.
        /// </summary>
        public GridScriptModel(string gridName, bool hasSearchFilter, bool hasDateFilter, string dateFilterFieldName)
        {
            GridName = gridName;
            HasSearchFilter = hasSearchFilter;
            HasDateFilter = hasDateFilter;
            DateFilterFieldName = dateFilterFieldName;
        }

        public GridScriptModel(string gridName, bool hasSearchFilter, bool hasDateFilter, string dateFilterFieldName, bool hasLanguageFilter, string languageFilterFieldName, string languageFilterBoxName)
        {
            GridName = gridName;
            HasSearchFilter = hasSearchFilter;
            HasDateFilter = hasDateFilter;
            DateFilterFieldName = dateFilterFieldName;
            HasLanguageFilter = hasLanguageFilter;
            LanguageFilterFieldName = languageFilterFieldName;
            LanguageFilterBoxName = languageFilterBoxName;
        }
    }


    /// <summary>
    /// Settings for one grid; every constructor turns the search filter on, shows headers and
    /// leaves the date filter off.
    /// </summary>
    public class KendoGridOptions<TValue> where TValue : class
    {
        public KendoGridOptions(string gridName, IEnumerable<TValue> dataSource)
        {
            GridName = gridName;
            DataSource = dataSource;
            // Client-side paging over the supplied data source.
            Pagination = KendoGridPaginationVisibility.Visible;
            HeadersVisible = KendoGridHeaderVisibility.Visible;
            HasSearchFilter = true;
        }

        /// <summary>
        /// This grid needs a controller, the pagination is done on the backend
        /// </summary>
        /// <param name="gridName"></param>
        public KendoGridOptions(string gridName)
        {
            GridName = gridName;
            // DataSource stays null here, since rows come from the server in pages.
            Pagination = KendoGridPaginationVisibility.Backend;
            HeadersVisible = KendoGridHeaderVisibility.Visible;
            HasSearchFilter = true;
        }

        /// <param name="languageFilterFieldName">the field to search by in the collection</param>
        /// <param name="languageFilterBoxName">the id of the input box to check, will be a horizontal navigation from left to right, ie fr-CA then en-CA</param>
        public KendoGridOptions(string gridName, IEnumerable<TValue> dataSource, bool hasLanguageFilter, string languageFilterFieldName, string languageFilterBoxName)
        {
            GridName = gridName;
            DataSource = dataSource;
            Pagination = KendoGridPaginationVisibility.Visible;
            HeadersVisible = KendoGridHeaderVisibility.Visible;
            HasSearchFilter = true;
            HasLanguageFilter = hasLanguageFilter;
            LanguageFilterFieldName = languageFilterFieldName;
            LanguageFilterBoxName = languageFilterBoxName;
        }

        public bool HasSearchFilter { get; set; }
        public bool HasDateFilter { get; set; }
        /// <summary>
        /// If Date Filter is on, set the value here in your implemtation
        /// </summary>
        public string DateFilterFieldName { get; set; }
        public string GridName { get; }
        public IEnumerable<TValue> DataSource { get; }
        public KendoGridPaginationVisibility Pagination { get; set; }
        /// <summary>
        /// Read-only and set to Visible by every constructor, so headers cannot be hidden through
        /// this class.
        /// </summary>
        public KendoGridHeaderVisibility HeadersVisible { get; }
        public bool HasLanguageFilter { get; set; }
        public string LanguageFilterFieldName { get; set; }
        public string LanguageFilterBoxName { get; set; }
    }

    public enum KendoGridPaginationVisibility
    {
        /// <summary>
        /// The grid will have paging
        /// </summary>
        Visible,
        /// <summary>
        /// The grid will not have paging
        /// </summary>
        Hidden,
        /// <summary>
        /// The pagination will be done on the backend, this is recommended for large grids.
        /// </summary>
        Backend
    }
    public enum KendoGridHeaderVisibility
    {
        /// <summary>
        /// The grid will display column headers
        /// </summary>
        Visible,
        /// <summary>
        /// The grid will not display column headers
        /// </summary>
        Hidden,
    }
}
