namespace Norlerex.Domain.OpcUa.DynamicNodes
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Text.RegularExpressions;

    using Infrastructure;

    using Opc.UaFx;

    /// <summary>
    /// Provides a value from a related dynamic node with same sub property hierarchy structure.
    /// </summary>
    public static class ValueProviderFromParentNode
    {
        /// <summary>
        /// Captures the decimal digits inside brackets, e.g. "[3]" gives index 3; the first match
        /// in a name is used.
        /// </summary>
        private static readonly Regex RegexGetIndex = new Regex(@"\[(?<index>\d+)\]");

        /// <summary>
        /// Gets the value for variable from parent node.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="value">The value.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="currentNode">The current node.</param>
        /// <returns>The value for the given variable from provided parent node.</returns>
        public static object GetValueForVariableFromParentNode(OpcReadVariableValueContext context, OpcVariableValue<object>
        value, IDynamicVariableNode parentNode, IDynamicVariableNode currentNode)
        {
            var now = DateTime.Now;
            if (value.Timestamp.HasValue)
            {
                // The parent is refreshed only when the cached value is more than five seconds
                // old, e.g. a timestamp of 10:00:00 is reused until 10:00:05.
                var oldTmestamp = value.Timestamp.Value.AddSeconds(5);
                if (now > oldTmestamp)
                {
                    parentNode.ReadVariableValue(context);
                }
            }
            else
            {
                // With no timestamp the cached value's age is unknown, so the parent is always
                // re-read.
                parentNode.ReadVariableValue(context);
            }

            return GetValueForThisFromParentNode(parentNode, currentNode);
        }

        /// <summary>
        /// Gets the value for this from parent node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="currentNode">The current node.</param>
        /// <returns>Returns the value from a related dynamic node with same sub property hierarchy structure.</returns>
        public static object GetValueForThisFromParentNode(IDynamicVariableNode parentNode, IDynamicVariableNode currentNode)
        {
            var nameValue = currentNode.Name.Value.RemoveArraySuffix();
            var parentNodeValue = parentNode.Value;
            return GetValueFromParentProperty(parentNode, parentNodeValue, nameValue);
        }

        /// <summary>
        /// Gets the value from parent property.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="parentNodeValue">The parent node value.</param>
        /// <param name="nameValue">The name value.</param>
        /// <returns>The value of a given property from the parents value.</returns>
        public static object GetValueFromParentProperty(IDynamicVariableNode parentNode, object parentNodeValue, string nameValue)
        {
            // Parent node.value is null
            if (parentNodeValue == null)
            {
                return null;
            }

            // Parent node value is array
            if (RegexGetIndex.IsMatch(nameValue))
            {
                var indexValue = RegexGetIndex.Match(nameValue).Groups["index"].Value;
                // Digits beyond int range make this throw OverflowException.
                var index = Convert.ToInt32(indexValue, CultureInfo.InvariantCulture);

                // Indexes past the end yield null instead of throwing. The cast assumes a matched
                // name means the parent value is an array; any other value throws
                // InvalidCastException.
                if (((Array)parentNodeValue).Length > index)
                {
                    return ((Array)parentNodeValue).GetValue(index);
                }

                return null;
            }

            // Parent node value is one object
            var propertyInfo = parentNodeValue.GetType().GetProperty(nameValue);
            return propertyInfo?.GetValue(parentNodeValue);
        }
    }
}
