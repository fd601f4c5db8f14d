/*
 * Holds per-property metadata: an Index, an optional Name, a DisplayFormat from the Excel
 * cell-style contract and a ConvertUsingDataConverter flag. Because it can be used at most once
 * per property, AnnotationsReader<T, OrderAttribute> returns exactly one instance for each marked
 * property.
 */
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Contract.Cells.Styles;
using System;

namespace Norlerex.Core.Base.Utilitites.Attributes;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public sealed class OrderAttribute : Attribute
{
    /// <summary>
    /// Every other constructor chains here, so DisplayFormat is General and
    /// ConvertUsingDataConverter is true unless a constructor overrides them. Index defaults to 0
    /// and Name to null when not given.
    /// </summary>
    public OrderAttribute()
    {
        DisplayFormat = DisplayFormat.General;
        ConvertUsingDataConverter = true;
    }

    public OrderAttribute(int index) : this()
    {
        Index = index;
    }

    public OrderAttribute(string name, int index) : this()
    {
        Index = index;
        Name = name;
    }

    public OrderAttribute(string name, int index, DisplayFormat displayFormat) : this()
    {
        Index = index;
        DisplayFormat = displayFormat;
        Name = name;
    }

    public OrderAttribute(string name, int index, bool convertUsingDataConverter) : this()
    {
        Index = index;
        Name = name;
        ConvertUsingDataConverter = convertUsingDataConverter;
    }

    public int Index { get; set; }

    public string Name { get; set; }

    public bool ConvertUsingDataConverter { get; set; }

    public DisplayFormat DisplayFormat { get; set; }
}
