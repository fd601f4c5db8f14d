/*
 * Round-trip check for enum converters. It takes the IDataConverter instances that
 * ActivatorTypeLoader resolves. For each one whose target type is an enum, it formats and
 * re-parses every enum value, then requires that parsing nonsense text fails.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.Crosscutting.Exceptions;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

namespace Norlerex.Core.Base.DataAccess.Excel.Converters.Infrastructure;

public class TestDataConverterConverts
{
    public void VerifyAllConverterConvert()
    {
        var tl = new ActivatorTypeLoader();
        var types = tl.LoadAndResolve<IDataConverter>();

        foreach (var dataConverter in types)
        {
            if (dataConverter.TypeThatCanBeConverted.IsEnum)
            {
                CanConvertEnum(dataConverter);
            }
        }
    }

    private static void CanConvertEnum(IDataConverter converter)
    {
        Array enumValues = Enum.GetValues(converter.TypeThatCanBeConverted);
        foreach (object enumValue in enumValues)
        {
            var stringValue = converter.ToString(enumValue, CultureInfo.CurrentUICulture);
            var repeatedValue = converter.ToValue(stringValue);
            // Both sides are unboxed to int for the comparison, which throws InvalidCastException
            // for enums whose underlying type is not int.
            if ((int)repeatedValue != (int)enumValue)
            {
                throw new ConversionFailedException($"{converter.GetType().Name} can not convert value '{enumValue}'");
            }
        }
        VerifyThrowsExceptionOnFailing(converter);
    }

    private static void VerifyThrowsExceptionOnFailing(IDataConverter converter)
    {
        // Only an ArgumentException, or a subclass, raised by ToValue counts as rejecting the
        // nonsense input. A normal return leads to ConversionFailedException naming the converter.
        try
        {
            converter.ToValue("123 Never Happens 123*!");
            throw new ConversionFailedException(converter.GetType().Name + " does not fail on invalid value");
        }
        catch (ArgumentException)
        {
        }
    }
}
