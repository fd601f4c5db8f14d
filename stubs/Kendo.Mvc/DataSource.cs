// Stand-in for Telerik UI for ASP.NET Core (Kendo.Mvc, not served): the grid data source request,
// its model binder and ToDataSourceResult, which sorts and pages the rows for real.
using System.Collections;
using System.Reflection;
using Kendo.Mvc.Infrastructure;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;

namespace Kendo.Mvc.UI
{
    /// <summary>One sort order: member name and direction.</summary>
    public sealed class SortDescriptor
    {
        public string Member { get; set; }
        public bool Descending { get; set; }
    }

    /// <summary>The grid's request: 1-based page, page size (0 = all rows) and sort orders.</summary>
    public class DataSourceRequest
    {
        public int Page { get; set; } = 1;
        public int PageSize { get; set; }
        public IList<SortDescriptor> Sorts { get; set; } = new List<SortDescriptor>();
    }

    /// <summary>Binds page, pageSize and sort ("Member-asc~Other-desc") from the query or form.</summary>
    public sealed class DataSourceRequestAttribute : ModelBinderAttribute
    {
        public DataSourceRequestAttribute() : base(typeof(DataSourceRequestModelBinder)) { }
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
        public object Errors { get; set; }
    }

    public enum GridSelectionMode { Single, Multiple }
    public enum GridSelectionType { Row, Cell }
}

namespace Kendo.Mvc.Infrastructure
{
    public sealed class DataSourceRequestModelBinder : IModelBinder
    {
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            string Value(string key) => bindingContext.ValueProvider.GetValue(key).FirstValue;
            var request = new DataSourceRequest();
            if (int.TryParse(Value("page"), out int page) && page > 0) request.Page = page;
            if (int.TryParse(Value("pageSize"), out int size) && size > 0) request.PageSize = size;
            foreach (string part in (Value("sort") ?? "").Split('~', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] memberAndDirection = part.Split('-');
                request.Sorts.Add(new SortDescriptor { Member = memberAndDirection[0], Descending = memberAndDirection.Length > 1 && memberAndDirection[1] == "desc" });
            }
            bindingContext.Result = ModelBindingResult.Success(request);
            return Task.CompletedTask;
        }
    }
}

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this IEnumerable<T> rows, DataSourceRequest request)
        {
            List<T> all = rows?.ToList() ?? new List<T>();
            IEnumerable<T> result = all;
            IOrderedEnumerable<T> ordered = null;
            foreach (SortDescriptor sort in request.Sorts)
            {
                PropertyInfo property = typeof(T).GetProperty(sort.Member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null) continue;
                Func<T, object> key = row => property.GetValue(row);
                ordered = ordered == null
                    ? (sort.Descending ? result.OrderByDescending(key, Comparer<object>.Default) : result.OrderBy(key, Comparer<object>.Default))
                    : (sort.Descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default));
            }
            result = ordered ?? result;
            if (request.PageSize > 0)
                result = result.Skip((request.Page - 1) * request.PageSize).Take(request.PageSize);
            return new DataSourceResult { Data = result.ToList(), Total = all.Count };
        }

        public static Task<DataSourceResult> ToDataSourceResultAsync<T>(this IEnumerable<T> rows, DataSourceRequest request)
            => Task.FromResult(rows.ToDataSourceResult(request));
    }

    public static class ViewContextExtensions
    {
        public static T GetService<T>(this ViewContext viewContext) => viewContext.HttpContext.RequestServices.GetService<T>();
    }

    public static class StringExtensions
    {
        public static string ToCamelCase(this string value)
            => string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class KendoServiceCollectionExtensions
    {
        /// <summary>The plain-HTML widgets need no services.</summary>
        public static IServiceCollection AddKendo(this IServiceCollection services) => services;
    }
}
