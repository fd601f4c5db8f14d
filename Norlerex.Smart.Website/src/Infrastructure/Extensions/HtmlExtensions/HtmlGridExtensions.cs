/*
 * Builds a Kendo grid with the site's shared defaults and writes its toolbar script just before
 * it. DefaultGrid renders the script partial from the grid options, then hands the script's name
 * to GetGridBuilder, which uses it as the toolbar's client template id. The partial must therefore
 * define a template under that name. The returned builder has sorting, single-row selection and
 * optional filtering, paging and hidden headers, and the caller can still chain further settings
 * onto it.
 */
using Norlerex.Mvc.Telerik.Extensions.HtmlHelper.Kendo.Grid;
using Kendo.Mvc.UI;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Smart.Website.Infrastructure.Extensions.HtmlExtensions;

public static class HtmlGridExtensions
{
    /// <summary>
    /// The default of 7 also appears in DefaultPageSizesList, so the pager's size dropdown can show
    /// the initial size.
    /// </summary>
    private static int DefaultPageSize => 7;

    /// <summary>
    /// The expression body builds a new array on every access, so a caller that changes its copy
    /// does not affect other grids.
    /// </summary>
    public static int[] DefaultPageSizesList => new int[] { 5, 7, 10, 20, 50, 100 };

    public static GridBuilder<TValue> DefaultGrid<TModel, TValue>(this IHtmlHelper<TModel> helper, KendoGridOptions<TValue> kendoGridOptions) where TValue : class
    {
        GridScriptModel scriptModel = new GridScriptModel(kendoGridOptions.GridName, kendoGridOptions.HasSearchFilter, kendoGridOptions.HasDateFilter, kendoGridOptions.DateFilterFieldName, kendoGridOptions.HasLanguageFilter, kendoGridOptions.LanguageFilterFieldName, kendoGridOptions.LanguageFilterBoxName);
        // The partial is rendered to completion here, so its output is written before the grid.
        helper.RenderPartial("Infrastructure/_GridPartialScript", scriptModel);

        return GetGridBuilder(helper, kendoGridOptions, scriptModel.ScriptName);
    }

    private static GridBuilder<TValue> GetGridBuilder<TModel, TValue>(IHtmlHelper<TModel> helper, KendoGridOptions<TValue> kendoGridOptions, string scriptName) where TValue : class
    {
        GridBuilder<TValue> gridBuilder = helper.Kendo().Grid<TValue>(kendoGridOptions.DataSource)
            .Name(kendoGridOptions.GridName)
            .HtmlAttributes(new { style = "white-space: normal; word-wrap: break-word;" })
            .Sortable()
            .Filterable(filtering => filtering.Enabled(kendoGridOptions.HasSearchFilter))
            .Selectable(selectable => selectable
                .Mode(GridSelectionMode.Single)
                .Type(GridSelectionType.Row))
            .ToolBar(toolbar => {
                toolbar.ClientTemplateId(scriptName);
            });

        // Paging also switches the data source to Ajax with ServerOperation(false), so the full
        // data set is loaded once and then paged, sorted and filtered in the browser.
        if (kendoGridOptions.Pagination == KendoGridPaginationVisibility.Visible)
        {
            gridBuilder = gridBuilder.Pageable(pageable => pageable
               .Refresh(false)
               .PageSizes(DefaultPageSizesList)
               .ButtonCount(5))
                .DataSource(dataSource => dataSource
                    .Ajax()
                    .ServerOperation(false)
                    .PageSize(DefaultPageSize));
        }

        // Headers are hidden only through the grid-header-hidden class, which relies on a matching
        // style rule.
        if (kendoGridOptions.HeadersVisible == KendoGridHeaderVisibility.Hidden)
        {
            gridBuilder = gridBuilder.HtmlAttributes(new { @class = "grid-header-hidden" });
        }

        return gridBuilder;
    }
}
