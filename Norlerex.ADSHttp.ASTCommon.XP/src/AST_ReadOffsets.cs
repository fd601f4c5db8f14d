using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    /// Read index offsets. Several share the same value (1 and 5), so the constant name alone does
    /// not identify the data area.
    /// </summary>
    public static class AST_ReadOffsets
    {
      /// <summary>
      /// Offsets 1, 3, 4 and 5 are index offsets and sit in a different range from the 256-step
      /// group values below.
      /// </summary>
      public const UInt32 IndexOffset_Read_Ip = 1;

      /// <summary>
      /// This is the offset for the version data index
      /// </summary>
      public const UInt32 IndexOffset_Read_VersionData = 3;

      /// <summary>
      /// This is the offset for the tool data index
      /// </summary>
      public const UInt32 IndexOffset_Read_ToolData = 4;

      /// <summary>
      /// This is the offset for the system data index
      /// </summary>
      public const UInt32 IndexOffset_Read_SystemData = 5;

      /// <summary>
      /// This is the offset for the license index
      /// </summary>
      public const UInt32 IndexOffset_RestApiLicence = 1;


      /// <summary>
      ///     Read An sich Data
      /// </summary>
      public const UInt32 ReadGeneralData = 5;

      /// <summary>
      ///     Read Date/Time Data
      /// </summary>
      public const UInt32 ReadDateTime = 16;

      /// <summary>
      ///     Read actual licensed and available options
      /// </summary>
      public const UInt32 ReadLicense = 5;

      /// <summary>
      ///     Read An sich SystemInfo Data
      ///     (Hinweis: bei Nutzung des InIt() aus der ADSHTTPApi wird ReadVersionData genutzt).
      /// </summary>
      public const UInt32 ReadVersionData = 256;

      /// <summary>
      ///     Read An sich ToolData
      /// </summary>
      public const UInt32 ReadToolData = 512;

      /// <summary>
      ///     Read An sich SystemData
      /// </summary>
      public const UInt32 ReadSystemData = 768;

      /// <summary>
      ///     Read An sich SystemInfo Data with Reload of the Controller
      ///     (Hinweis: bei Nutzung des InIt() aus der ADSHTTPApi wird ReadVersionData genutzt).
      /// </summary>
      public const UInt32 ReadVersiondata_withReload = 1024;

      /// <summary>
      ///     Read An sich ToolData with Reload of the Controller
      /// </summary>
      public const UInt32 ReadToolData_withReload = 1280;

      /// <summary>
      ///     Read An sich SystemData with Reload of the Controller
      /// </summary>
      public const UInt32 ReadSystemData_withReload = 1536;

      /// <summary>
      ///     Read Settings about the Communication, to field bus
      ///     FieldBusMode: uses AST_ReadFieldBusModeEnum to select the right mode
      /// </summary>
      /// <example>
      ///     var fieldBusMode = PeekStruct&lt;short&gt;(ReadFieldBusSetting);
      ///     var fieldBusFieldBusType = PeekStruct&lt;short&gt;(ReadFieldBusSetting + 2);
      ///     var fieldBusEthernetType = PeekStruct&lt;short&gt;(ReadFieldBusSetting + 4);
      ///     var ipAddress = Encoding.ASCII.GetString(ReadAdsBytes(ReadFieldBusSetting + 6, 17));
      ///     var subnet = Encoding.ASCII.GetString(ReadAdsBytes(ReadFieldBusSetting + 23, 17));
      ///     var gateway = Encoding.ASCII.GetString(ReadAdsBytes(ReadFieldBusSetting + 40, 17));
      ///     var dhcp = PeekStruct&lt;bool&gt;(ReadFieldBusSetting + 57);
      ///     var bootp = PeekStruct&lt;bool&gt;(ReadFieldBusSetting + 58);
      ///     var profibus = PeekStruct&lt;int&gt;(ReadFieldBusSetting + 59);
      ///     var stationName = Encoding.ASCII.GetString(ReadAdsBytes(ReadFieldBusSetting + 63, 17));
      /// </example>
      public const UInt32 ReadFieldbusSetting = 1792;

      /// <summary>
      ///     Read An sich ActualData
      /// </summary>
      public const UInt32 ReadActualData = 2048;

      /// <summary>
      ///  Read An sich Special Program Data
      /// </summary>
      public const UInt32 ReadSpecialProgramData = 2305;

      /// <summary>
      ///     Reads the program info data
      /// </summary>
      public const UInt32 ReadProgramInfo = 2306;

      /// <summary>
      ///     Reads the program info data (structure version 2)
      /// </summary>
      public const UInt32 ReadProgramInfoEx = 2307;
    }
}
