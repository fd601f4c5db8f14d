/*
 * Maps each ADFSBeckhoffTypes value to the .NET TypeCode used to represent it, kept in one static
 * lookup table.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.FFS.Chart
{
    public static class BeckhoffTypeConverter
    {
        /// <summary>
        /// Several types share a TypeCode: TIME, DATE and DATE_AND_TIME all give DateTime, and
        /// WORD, USINT and UINT all give UInt16. The table therefore cannot be inverted, and
        /// indexing it with an unlisted value throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<ADFSBeckhoffTypes, TypeCode> ADFSTypeConversion = new Dictionary<ADFSBeckhoffTypes, TypeCode>
        {
            {ADFSBeckhoffTypes.BOOL, Type.GetTypeCode(typeof(bool)) },
            {ADFSBeckhoffTypes.BYTE, Type.GetTypeCode(typeof(byte)) },
            {ADFSBeckhoffTypes.WORD, Type.GetTypeCode(typeof(UInt16)) },
            {ADFSBeckhoffTypes.DWORD, Type.GetTypeCode(typeof(UInt32)) },
            {ADFSBeckhoffTypes.SINT, Type.GetTypeCode(typeof(Int16)) },
            {ADFSBeckhoffTypes.USINT, Type.GetTypeCode(typeof(UInt16)) },
            {ADFSBeckhoffTypes.INT, Type.GetTypeCode(typeof(Int16)) },
            {ADFSBeckhoffTypes.UINT, Type.GetTypeCode(typeof(UInt16)) },
            {ADFSBeckhoffTypes.DINT, Type.GetTypeCode(typeof(Int32)) },
            {ADFSBeckhoffTypes.UDINT, Type.GetTypeCode(typeof(UInt32)) },
            {ADFSBeckhoffTypes.REAL, Type.GetTypeCode(typeof(float)) },
            {ADFSBeckhoffTypes.LREAL, Type.GetTypeCode(typeof(Double)) },
            {ADFSBeckhoffTypes.STRING, Type.GetTypeCode(typeof(String)) },
            {ADFSBeckhoffTypes.TIME, Type.GetTypeCode(typeof(DateTime)) },
            {ADFSBeckhoffTypes.DATE, Type.GetTypeCode(typeof(DateTime)) },
            {ADFSBeckhoffTypes.DATE_AND_TIME, Type.GetTypeCode(typeof(DateTime)) }
        };
    }
}
