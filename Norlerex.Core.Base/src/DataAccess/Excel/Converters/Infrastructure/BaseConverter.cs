/*
 * Bridges the untyped IDataConverter calls to typed overrides. ToValue boxes the parsed T, and
 * ToString casts the object back to T, which throws InvalidCastException when the object holds
 * some other type.
 */
using System;
using System.Globalization;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

public abstract class BaseConverter<T> : IDataConverter
{
    public abstract T ToTypeValue(string valueToConvert);

    public object ToValue(string valueToConvert)
    {
        return ToTypeValue(valueToConvert);
    }

    public string ToString(object valueToConvert, CultureInfo targetCulture)
    {
        T TypeValue = (T)valueToConvert;
        return ToTypedString(TypeValue, targetCulture);
    }

    public Type TypeThatCanBeConverted => typeof(T);

    public abstract string ToTypedString(T valueToConvert, CultureInfo targetCulture);
}
