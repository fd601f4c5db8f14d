// Stand-in for Telerik UI for ASP.NET Core (Kendo.Mvc, not served): Html.Kendo() with the Grid and
// Upload builders the site calls. They render plain HTML (a table, a file input); a grid with an
// Ajax Read action carries its URL in data-read-url for the site's script to load pages from.
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Encodings.Web;
using Kendo.Mvc.UI.Fluent;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace Kendo.Mvc.UI
{
    public static class HtmlHelperExtension
    {
        public static WidgetFactory Kendo(this IHtmlHelper helper) => new WidgetFactory(helper);
    }

    public sealed class GridBoundColumn
    {
        public string Member { get; set; }
        public string Title { get; set; }
        internal Func<object, object> Value { get; set; }
    }
}

namespace Kendo.Mvc.UI.Fluent
{
    public sealed class WidgetFactory
    {
        private readonly IHtmlHelper Helper;
        public WidgetFactory(IHtmlHelper helper) => Helper = helper;

        public GridBuilder<T> Grid<T>(IEnumerable<T> data) where T : class => new GridBuilder<T>(Helper, data);
        public GridBuilder<T> Grid<T>() where T : class => new GridBuilder<T>(Helper, null);
        public UploadBuilder Upload() => new UploadBuilder();
    }

    /// <summary>Writes the element with its attributes; shared by the builders.</summary>
    public abstract class WidgetBuilderBase : IHtmlContent
    {
        protected string WidgetName;
        protected readonly Dictionary<string, object> Attributes = new();

        protected void MergeAttributes(object attributes)
        {
            foreach (var pair in Microsoft.AspNetCore.Mvc.ViewFeatures.HtmlHelper.AnonymousObjectToHtmlAttributes(attributes)) Attributes[pair.Key] = pair.Value;
        }

        protected static string Attr(string name, object value) => $" {name}=\"{HtmlEncoder.Default.Encode(value?.ToString() ?? "")}\"";

        protected string AttributesText() => string.Concat(Attributes.Select(a => Attr(a.Key, a.Value)));

        public abstract void WriteTo(TextWriter writer, HtmlEncoder encoder);
    }

    public sealed class GridBuilder<T> : WidgetBuilderBase where T : class
    {
        private readonly IHtmlHelper Helper;
        private readonly IEnumerable<T> Data;
        private readonly List<GridBoundColumn> BoundColumns = new();
        private bool IsSortable;
        internal int PageSizeValue;
        internal string ReadUrl;
        private string ToolBarTemplateId;

        public GridBuilder(IHtmlHelper helper, IEnumerable<T> data) { Helper = helper; Data = data; }

        public GridBuilder<T> Name(string name) { WidgetName = name; return this; }
        public GridBuilder<T> HtmlAttributes(object attributes) { MergeAttributes(attributes); return this; }
        public GridBuilder<T> Sortable() { IsSortable = true; return this; }
        public GridBuilder<T> Filterable(Action<GridFilterableSettingsBuilder> configure) { configure(new GridFilterableSettingsBuilder()); return this; }
        public GridBuilder<T> Selectable(Action<GridSelectionSettingsBuilder> configure) { configure(new GridSelectionSettingsBuilder()); return this; }
        public GridBuilder<T> ToolBar(Action<GridToolBarCommandFactory> configure)
        {
            var factory = new GridToolBarCommandFactory();
            configure(factory);
            ToolBarTemplateId = factory.TemplateId;
            return this;
        }
        public GridBuilder<T> Pageable(Action<PageableBuilder> configure) { configure(new PageableBuilder()); return this; }
        public GridBuilder<T> DataSource(Action<DataSourceBuilder<T>> configure)
        {
            configure(new DataSourceBuilder<T>(this, Helper.ViewContext));
            return this;
        }
        public GridBuilder<T> Columns(Action<GridColumnFactory<T>> configure) { configure(new GridColumnFactory<T>(BoundColumns)); return this; }

        private List<GridBoundColumn> ColumnsToRender()
        {
            if (BoundColumns.Count > 0) return BoundColumns;
            return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                .Select(p => new GridBoundColumn { Member = p.Name, Title = p.Name, Value = row => p.GetValue(row) }).ToList();
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Uri) || type == typeof(Guid);
        }

        public override void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            List<GridBoundColumn> columns = ColumnsToRender();
            writer.Write($"<div id=\"{encoder.Encode(WidgetName ?? "")}\" data-role=\"grid\"");
            if (ReadUrl != null) writer.Write(Attr("data-read-url", ReadUrl));
            if (PageSizeValue > 0) writer.Write(Attr("data-page-size", PageSizeValue));
            if (IsSortable) writer.Write(" data-sortable=\"true\"");
            if (ToolBarTemplateId != null) writer.Write(Attr("data-toolbar", ToolBarTemplateId));
            writer.Write(AttributesText() + "><table class=\"table\"><thead><tr>");
            foreach (GridBoundColumn column in columns)
                writer.Write($"<th data-field=\"{encoder.Encode(column.Member)}\">{encoder.Encode(column.Title ?? column.Member)}</th>");
            writer.Write("</tr></thead><tbody>");
            foreach (T row in Data ?? Enumerable.Empty<T>())
            {
                writer.Write("<tr>");
                foreach (GridBoundColumn column in columns)
                    writer.Write($"<td>{encoder.Encode(column.Value(row)?.ToString() ?? "")}</td>");
                writer.Write("</tr>");
            }
            writer.Write("</tbody></table></div>");
        }
    }

    public sealed class GridColumnFactory<T> where T : class
    {
        private readonly List<GridBoundColumn> Columns;
        internal GridColumnFactory(List<GridBoundColumn> columns) => Columns = columns;

        public GridBoundColumnBuilder<T> Bound<TValue>(Expression<Func<T, TValue>> expression)
        {
            Func<T, TValue> compiled = expression.Compile();
            string member = expression.Body is MemberExpression m ? m.Member.Name : expression.ToString();
            var column = new GridBoundColumn { Member = member, Title = member, Value = row => compiled((T)row) };
            Columns.Add(column);
            return new GridBoundColumnBuilder<T>(column);
        }
    }

    public sealed class GridBoundColumnBuilder<T> where T : class
    {
        public GridBoundColumnBuilder(GridBoundColumn column) => Column = column;
        public GridBoundColumn Column { get; }
        public GridBoundColumnBuilder<T> Title(string title) { Column.Title = title; return this; }
    }

    public sealed class GridFilterableSettingsBuilder
    {
        public bool IsEnabled { get; private set; } = true;
        public GridFilterableSettingsBuilder Enabled(bool enabled) { IsEnabled = enabled; return this; }
    }

    public sealed class GridSelectionSettingsBuilder
    {
        public GridSelectionSettingsBuilder Mode(GridSelectionMode mode) => this;
        public GridSelectionSettingsBuilder Type(GridSelectionType type) => this;
    }

    public sealed class GridToolBarCommandFactory
    {
        internal string TemplateId;
        public void ClientTemplateId(string templateId) => TemplateId = templateId;
    }

    public sealed class PageableBuilder
    {
        public PageableBuilder Refresh(bool refresh) => this;
        public PageableBuilder PageSizes(int[] sizes) => this;
        public PageableBuilder ButtonCount(int count) => this;
    }

    public sealed class DataSourceBuilder<T> where T : class
    {
        private readonly GridBuilder<T> Grid;
        private readonly ViewContext ViewContext;
        internal DataSourceBuilder(GridBuilder<T> grid, ViewContext viewContext) { Grid = grid; ViewContext = viewContext; }
        public AjaxDataSourceBuilder<T> Ajax() => new AjaxDataSourceBuilder<T>(Grid, ViewContext);
    }

    public sealed class AjaxDataSourceBuilder<T> where T : class
    {
        private readonly GridBuilder<T> Grid;
        private readonly ViewContext ViewContext;
        internal AjaxDataSourceBuilder(GridBuilder<T> grid, ViewContext viewContext) { Grid = grid; ViewContext = viewContext; }

        public AjaxDataSourceBuilder<T> ServerOperation(bool enabled) => this;
        public AjaxDataSourceBuilder<T> PageSize(int pageSize) { Grid.PageSizeValue = pageSize; return this; }
        public AjaxDataSourceBuilder<T> Read(string action, string controller)
        {
            IUrlHelper url = ViewContext.HttpContext.RequestServices.GetRequiredService<IUrlHelperFactory>().GetUrlHelper(ViewContext);
            Grid.ReadUrl = url.Action(action, controller);
            return this;
        }
    }

    public sealed class UploadBuilder : WidgetBuilderBase
    {
        private bool IsMultiple, IsEnabled = true;
        private string SelectText;

        public UploadBuilder Name(string name) { WidgetName = name; return this; }
        public UploadBuilder HtmlAttributes(object attributes) { MergeAttributes(attributes); return this; }
        public UploadBuilder Multiple(bool multiple) { IsMultiple = multiple; return this; }
        public UploadBuilder Enable(bool enable) { IsEnabled = enable; return this; }
        public UploadBuilder Messages(Action<UploadMessagesBuilder> configure)
        {
            var messages = new UploadMessagesBuilder();
            configure(messages);
            SelectText = messages.SelectText;
            return this;
        }

        public override void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            writer.Write("<input type=\"file\"" + Attr("name", WidgetName) + AttributesText());
            if (SelectText != null) writer.Write(Attr("title", SelectText));
            writer.Write((IsMultiple ? " multiple" : "") + (IsEnabled ? "" : " disabled") + " />");
        }
    }

    public sealed class UploadMessagesBuilder
    {
        internal string SelectText;
        public UploadMessagesBuilder Select(string text) { SelectText = text; return this; }
    }
}
