/*
 * Defines the fixed containers that OPC UA methods return. The base carries IsOk and
 * ResultDetails. Each array variant pairs a Result array with a ResultLength member, both marked
 * as OPC data type members, and the length attribute ties the array to its count. Both members are
 * JsonIgnore, so JSON output carries only the status data. OpcMethodReturnValueDetection picks a
 * container by comparing its Result property type with the method's return type.
 */
using Newtonsoft.Json;
using Opc.UaFx;
using DriveInfo = Norlerex.Smart.WebApi.OpcUa.Objects.Local.DriveManagement.DatatypeWrappers.DriveInfo;
using FileInfo = Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.FileAccess.DatatypeWrappers.FileInfo;
using DirectoryInfo = Norlerex.Smart.WebApi.OpcUa.Objects.Local.FileAndDirectoryAccess.DirectoryAccess.DatatypeWrappers.DirectoryInfo;

namespace Norlerex.Smart.WebApi.OpcUa.Nodes.Method.ReturnValue
{
    public class OpcMethodReturnValueBase : IOpcMethodReturnValue
    {
        public bool IsOk { get; set; }
        public ResultDetails ResultDetails { get; set; }
    }

    public class OpcMethodReturnValueStringArray : OpcMethodReturnValueBase
    {
        /// <summary>
        /// The getter reports the array's length. The setter resizes the array, keeping existing
        /// elements and padding with defaults: setting 3 on ["a"] gives ["a", null, null]. This
        /// lets a decoder set the count before filling the elements. A negative value makes
        /// Array.Resize throw ArgumentOutOfRangeException.
        /// </summary>
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public string[] Result { get; set; } = Array.Empty<string>();
    }

    public class OpcMethodReturnValueByteArray : OpcMethodReturnValueBase
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public byte[] Result { get; set; } = Array.Empty<byte>();
    }

    /// <summary>
    /// FileInfo, DirectoryInfo and DriveInfo here are the wrapper types aliased at the top, not the
    /// System.IO classes. The length and array pairing is the same as in the string variant.
    /// </summary>
    public class OpcMethodReturnValueFileInfos : OpcMethodReturnValueBase
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public FileInfo[] Result { get; set; } = Array.Empty<FileInfo>();
    }

    public class OpcMethodReturnValueDirectoryInfos : OpcMethodReturnValueBase
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public DirectoryInfo[] Result { get; set; } = Array.Empty<DirectoryInfo>();
    }

    public class OpcMethodReturnValueDriveInfos : OpcMethodReturnValueBase
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public DriveInfo[] Result { get; set; } = Array.Empty<DriveInfo>();
    }

    public class OpcMethodReturnValueInt32Array : OpcMethodReturnValueBase
    {
        [OpcDataTypeMember]
        [JsonIgnore]
        public int ResultLength
        {
            get => Result.Length;
            set
            {
                var result = Result;
                Array.Resize(ref result, value);
                Result = result;
            }
        }

        [OpcDataTypeMember]
        [OpcDataTypeMemberLength(nameof(ResultLength))]
        [JsonIgnore]
        public int[] Result { get; set; } = Array.Empty<int>();
    }

    /// <summary>
    /// Carries the outcome status, a description and the run time in milliseconds.
    /// </summary>
    public class ResultDetails
    {
        public ResultStatus ResultStatus { get; set; }
        public string ResultDescription { get; set; }
        public long ExecutionTimeInMilliseconds { get; set; }
    }
}
