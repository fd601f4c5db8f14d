/*
 * Provides reflection and JSON helpers used while building OPC UA nodes. It treats types with no
 * namespace, or whose namespace starts with "System", as standard types. It can merge items into a
 * hash set, test whether a value parses as JSON, and follow a property path through a result
 * object using reflection. That path walk calls RemoveArraySuffix, so path segments carrying
 * ".Array" resolve to the plain property name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Norlerex.Domain.OpcUa.Infrastructure
{
    public static class Extensions
    {
        public static bool IsStandardType(this Type type)
            // This should capture System as such but also every System classes (e.g. System.Text.NewLine)
            => type.Namespace == null || type.Namespace.StartsWith("System", StringComparison.InvariantCultureIgnoreCase);

        /// <summary>
        /// Returns true only if every item was newly added; one duplicate makes it false, but the
        /// remaining items are still added. An empty sequence returns true.
        /// </summary>
        public static bool AddRange<T>(this HashSet<T> source, IEnumerable<T> items)
        {
            var returnValue = true;

            foreach (var item in items)
            {
                returnValue &= source.Add(item);
            }

            return returnValue;
        }

        /// <summary>
        /// The value is cast to string inside each try, so a non-string value is caught and yields
        /// false, as does text that neither parser accepts.
        /// </summary>
        public static bool TryParseJson(this object json)
        {
            try
            {
                JsonConvert.DeserializeObject((string)json);
                return true;
            }
            catch
            {
                try
                {
                    JArray.Parse((string)json);
                    return true;
                }
                catch
                {
                    // ignore
                }

                return false;
            }
        }

        /// <summary>
        /// Walks the path one property at a time from apiResult, skipping empty segments. An empty
        /// path returns apiResult unchanged. Each non-empty segment must name a public instance
        /// property of the current value. Example: ["", "Items.Array", "Count"] reads
        /// apiResult.Items, then .Count on that value.
        /// </summary>
        public static object GetChildPropertyValueOfApiResult(this object apiResult, IReadOnlyList<string> pathElements)
        {
            object lastParentProperty = apiResult;
            object lastChildProperty = apiResult;
     
            foreach (var pathElement in pathElements)
            {
                if (pathElement == string.Empty)
                {
                    continue;
                }

                var childPath = pathElement.RemoveArraySuffix();

                var childProperty = lastChildProperty.GetType().GetProperty(childPath, BindingFlags.Instance | BindingFlags.Public);
                lastParentProperty = childProperty.GetValue(lastChildProperty);
                lastChildProperty = lastParentProperty;
            }

            return lastParentProperty;
        }

        /// <summary>
        /// Removes every ".Array", ignoring case; "Items.ARRAY" becomes "Items".
        /// </summary>
        public static string RemoveArraySuffix(this string data)
        {
            return data.Replace(".Array", "", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
