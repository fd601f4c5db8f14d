/*
 * Adds display helpers to Curve: a WPF color built from the stored stroke tuple, the unit resolved
 * from its symbol, and a second name for the point dictionary.
 */
using nCommonInterfaces;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Norlerex.FFS.Chart
{
    /// <summary>
    /// [Serializable]
    /// </summary>
    [Serializable]
    public class Curve : iCurvev1
    {
        public System.Windows.Media.Color CurveColor
        {
            get
            {
                // The tuple items are read in ARGB order, so Item1 is alpha.
                return System.Windows.Media.Color.FromArgb(this._Stroke.Item1, this._Stroke.Item2, this._Stroke.Item3, this._Stroke.Item4);
            }
        }

        public IUnit OriginalUnit
        {
            get
            {
                try
                {
                    // Any lookup failure yields null, so callers must handle a null unit.
                    return CommonUnits.GetUnitFromSymbol(this.CurveUnit);
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public Dictionary<double, Object> DisplayCurvePoints
        {
            // Hands out and replaces the same dictionary instance as CurvePoints, with no copy
            // made.
            get { return this.CurvePoints; }
            set { this.CurvePoints = value; }
        }
    }
}
