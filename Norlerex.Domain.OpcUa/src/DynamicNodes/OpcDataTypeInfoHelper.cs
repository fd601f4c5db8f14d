namespace Norlerex.Domain.OpcUa.DynamicNodes
{
    using System;

    using Opc.UaFx;

    /// <summary>
    /// Helper Methods for OpcDataTypeInformation.
    /// </summary>
    public static class OpcDataTypeInfoHelper
    {
        /// <summary>
        /// Gets the type identifier for a given type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns><see cref="OpcNodeId"/>The OpcNodeId.</returns>
        public static OpcNodeId GetTypeId(Type type)
        {
            // Uri has no OPC UA data type of its own, so its identifier is taken from string;
            // without this the lookup would receive Uri itself.
            if (type == typeof(Uri))
            {
                return GetTypeInfo(typeof(string)).TypeId;
            }

            return GetTypeInfo(type).TypeId;
        }

        /// <summary>
        /// Gets the OPC data type information of.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>OPC data type information.</returns>
        public static OpcDataTypeInfo GetOpcDataTypeInfoOf(Type type)
        {
            return GetTypeInfo(type);
        }

        /// <summary>
        /// For an array type the element type is looked up, so int[] and int give the same type
        /// info; the array rank is not carried here.
        /// </summary>
        private static OpcDataTypeInfo GetTypeInfo(Type type)
        {
            if (!type.IsArray)
            {
                return OpcData.GetTypeInfo(type);
            }

            return OpcData.GetTypeInfo(type.GetElementType());
        }
    }
}
