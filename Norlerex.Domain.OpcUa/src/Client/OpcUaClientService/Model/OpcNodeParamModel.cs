/*
 * Flat description of one parameter: name, value as a string, data type by name, id and
 * OpcDataType, enum members and an array flag.
 */
using Opc.UaFx;

namespace Norlerex.Domain.OpcUa.Client.OpcUaClientService.Model
{
    public class OpcNodeParamModel
    {
        public string      UId          { get; set; }
        public string      Name         { get; set; }
        public string      Value        { get; set; }
        public string      DataType     { get; set; }
        public string      DataTypeId   { get; set; }
        public OpcDataType OpcDataType  { get; set; }
        public bool        IsEnum       { get; set; }
        public OpcEnumMember[] EnumMember  { get; set; }
        public bool        IsArray      { get; set; }
    }
}
