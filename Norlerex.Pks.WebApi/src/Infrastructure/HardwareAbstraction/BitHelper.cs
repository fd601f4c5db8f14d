/*
 * Extension method that reads one bit of a BitArray at a given position.
 */
using System.Collections;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction
{
    public static class BitHelper
    {
        public static bool GetBitValue(this BitArray bitArray,int position)
        {
            return bitArray.Get(position);
        }
    }
}
