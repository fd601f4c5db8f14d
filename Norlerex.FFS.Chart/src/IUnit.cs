using System;
using Norm = Norlerex.Base.iPointd;
using DecimalCount = System.Double;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// Interface for a unit
    /// </summary>
    public interface IUnit
    {
        /// <summary>
        /// Fraction of the unit
        /// </summary>
        int Fraction { get; }

        /// <summary>
        /// Gets the unit of this
        /// </summary>
        object getUnit();
    }
}
