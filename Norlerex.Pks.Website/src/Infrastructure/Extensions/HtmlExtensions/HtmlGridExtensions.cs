/*
 * Builds Kendo grids with shared defaults. DefaultGrid first renders the "_GridPartialScript"
 * partial from the grid options' filter settings. It then hands that script model's name to
 * GetGridBuilder, which uses it as the toolbar's client template id. GetGridBuilder adds sorting,
 * optional filtering and single-row selection, and, depending on the options, paging and hidden
 * headers. The partial is written to the page before the grid builder is returned.
 */
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Rendering;
using Norlerex.Mvc.Telerik.Extensions.HtmlHelper.Kendo.Grid;

namespace Norlerex.Pks.Website.Infrastructure.Extensions.HtmlExtensions
{
    public static class HtmlGridExtensions
    {
        /// <summary>
        /// Starting page size when paging is visible. Seven is also in DefaultPageSizesList, so the
        /// size picker opens on one of its own choices.
        /// </summary>
        private static int DefaultPageSize => 7;
        /// <summary>
        /// The getter builds a new array on each access, so a caller that changes it affects no
        /// other grid.
        /// </summary>
        public static int[] DefaultPageSizesList => new[] {5, 7, 10, 20, 50, 100};

        public static GridBuilder<TValue> DefaultGrid<TModel, TValue>(this IHtmlHelper<TModel> helper,
            KendoGridOptions<TValue> kendoGridOptions) where TValue : class
        {
            var scriptModel = new GridScriptModel(kendoGridOptions.GridName,
            kendoGridOptions.HasSearchFilter, kendoGridOptions.HasDateFilter,
            kendoGridOptions.DateFilterFieldName, kendoGridOptions.HasLanguageFilter,
            kendoGridOptions.LanguageFilterFieldName, kendoGridOptions.LanguageFilterBoxName);
            helper.RenderPartial("Infrastructure/_GridPartialScript", scriptModel);
            return GetGridBuilder(helper, kendoGridOptions, scriptModel.ScriptName);
        }

        private static GridBuilder<TValue> GetGridBuilder<TModel, TValue>(IHtmlHelper<TModel> helper,
            KendoGridOptions<TValue> kendoGridOptions, string scriptName) where TValue : class
        {
            GridBuilder<TValue> gridBuilder = helper.Kendo().Grid<TValue>(kendoGridOptions.DataSource)
                .Name(kendoGridOptions.GridName)
                .HtmlAttributes(new {style = "white-space: normal; word-wrap: break-word;"})
                .Sortable()
                .Filterable(filtering => filtering.Enabled(kendoGridOptions.HasSearchFilter))
                .Selectable(selectable => selectable
                    .Mode(GridSelectionMode.Single)
                    .Type(Kendo.Mvc.UI.GridSelectionType.Row)
                )
                .ToolBar(toolbar =>
                {
                    toolbar.ClientTemplateId(scriptName);
                });

            // Turning paging on also sets the data source to Ajax with server operations off.
            // Sorting, filtering and paging then run in the browser on rows already loaded, seven
            // per page. For example, 20 rows give three pages of 7, 7 and 6.
            if (kendoGridOptions.Pagination is KendoGridPaginationVisibility.Visible)
            {
                gridBuilder = gridBuilder.Pageable(pageable => pageable
                        .Refresh(false)
                        .PageSizes(DefaultPageSizesList)
                        .ButtonCount(5))
                    .DataSource(dataSource => dataSource.Ajax()
                        .ServerOperation(false).PageSize(DefaultPageSize));

            }

            if (kendoGridOptions.HeadersVisible == KendoGridHeaderVisibility.Hidden)
            {
                // Hidden headers are signalled only by the grid-header-hidden CSS class set on the
                // grid element.
                gridBuilder = gridBuilder.HtmlAttributes(new
                {
                    @class = "grid-header-hidden"
                });
            }

            return gridBuilder;
        }
    }
}
