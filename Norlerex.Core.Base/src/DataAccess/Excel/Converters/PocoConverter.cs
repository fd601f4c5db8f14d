/*
 * Maps property types to IDataConverter instances and uses them to turn cell text into property
 * values and back. The private constructor registers the resolved converters that come from this
 * assembly. The public constructor then lays the caller's converters over them. Enum properties
 * without their own converter fall back to the int converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters;

public class PocoConverter
{
    private readonly Dictionary<Type, IDataConverter> Converters = new Dictionary<Type, IDataConverter>();

    private PocoConverter()
    {
        var tl = new ActivatorTypeLoader();
        var assembly = GetType().Assembly;
        var types = tl.LoadAndResolve<IDataConverter>();
        foreach (var converter in types)
        {
            // Only converters from this assembly are registered here; two of them for the same
            // type would make Add throw ArgumentException.
            if (converter.GetType().Assembly == assembly)
            {
                Converters.Add(converter.TypeThatCanBeConverted, converter);
            }
        }
    }

    /// <summary>
    /// Create a new instance with the specified converters
    /// </summary>
    /// <param name="customConverters">customConverters</param>
    public PocoConverter(List<IDataConverter> customConverters) : this()
    {
        // A null list leaves only the built-in converters.
        if (customConverters == null)
        {
            return;
        }

        foreach (var customConverter in customConverters)
        {
            // A custom converter replaces a built-in one for the same type, and among custom
            // converters a later entry for a type wins over an earlier one.
            if (Converters.ContainsKey(customConverter.TypeThatCanBeConverted))
            {
                Converters[customConverter.TypeThatCanBeConverted] = customConverter;
            }
            else
            {
                Converters.Add(customConverter.TypeThatCanBeConverted, customConverter);
            }
        }
    }

    public object ToValue(PropertyInfo propertyToSet, string value)
    {
        var TypeToConvert = GetPropertyType(propertyToSet);
        // A property type with no registered converter throws a plain Exception that names the
        // type.
        if (!Converters.ContainsKey(TypeToConvert))
        {
            throw new Exception("Can not handle property type: " + TypeToConvert);
        }
        var converter = Converters[TypeToConvert];
        return converter.ToValue(value);
    }

    public string ToString(PropertyInfo propertyToSet, object value, CultureInfo targetCulture)
    {
        var TypeToConvert = GetPropertyType(propertyToSet);
        if (!Converters.ContainsKey(TypeToConvert))
        {
            throw new Exception("Can not handle property type: " + TypeToConvert);
        }
        var converter = Converters[TypeToConvert];
        return converter.ToString(value, targetCulture);
    }

    private Type GetPropertyType(PropertyInfo propertyToSet)
    {
        var TypeToConvert = propertyToSet.PropertyType;
        // An enum property with no converter of its own is looked up as int. ToValue then returns
        // a boxed int rather than the enum value.
        if (!Converters.ContainsKey(propertyToSet.PropertyType) && propertyToSet.PropertyType.IsEnum)
        {
            TypeToConvert = typeof(int);
        }

        return TypeToConvert;
    }
}
