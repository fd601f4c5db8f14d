/*
 * DataPoint is a mutable x/y pair; ExtremaPointInfo keeps the points with the largest and smallest
 * y passed to UpdateValue.
 */
using nCommonInterfaces;

namespace Norlerex.FFS.Chart
{
    public class DataPoint
    {
        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X;
        public double Y;
    }

    public class ExtremaPointInfo
    {
        /// <summary>
        /// The sentinel Y values make the first call set both. For example, (1,5) then (2,3) gives
        /// Max (1,5) and Min (2,3), and ties keep the earlier x.
        /// </summary>
        public DataPoint Min { get; set; } = new DataPoint(0, double.MaxValue);
        public DataPoint Max { get; set; } = new DataPoint(0, double.MinValue);

        public void UpdateValue(double x, double y)
        {
            if(y > Max.Y)
            {
                this.Max.X = x;
                this.Max.Y = y;
            }
            if(y < Min.Y)
            {
                this.Min.X = x;
                this.Min.Y = y;
            }
        }
    }
}
