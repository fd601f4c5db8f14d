using System;
using System.Collections.Generic;

namespace Norlerex.Core.Internationalisation.Units.Infrastructure
{
    /// <summary>
    /// Describes one display unit: its key, its text key, its order among the units of its kind and
    /// how a value is converted between this unit and the base unit of its kind. The parameter names
    /// are the ones the unit lists pass by name; the first function turns a value given in this
    /// unit into the base unit (e.g. 150 Ncm into 1.5 Nm), the second turns a base value back.
    /// </summary>
    public class UnitDescription
    {
        public UnitDescription(string identifier, string description, int orderIndex, Func<decimal, decimal> fromBaseUnit, Func<decimal, decimal> toBaseUnit, List<UnitLocalization> localizations)
        {
            Id = identifier;
            Description = description;
            OrderIndex = orderIndex;
            ToBaseUnit = fromBaseUnit;
            FromBaseUnit = toBaseUnit;
            Localizations = localizations;
        }

        public string Id { get; }

        public string Description { get; }

        public int OrderIndex { get; }

        public Func<decimal, decimal> ToBaseUnit { get; }

        public Func<decimal, decimal> FromBaseUnit { get; }

        public List<UnitLocalization> Localizations { get; }
    }
}
