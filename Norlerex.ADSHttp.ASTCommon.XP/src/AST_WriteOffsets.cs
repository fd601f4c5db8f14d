using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    /// Write offsets. Values can overlap read offsets (5, 16, 80, 768) that name different
    /// operations, so only the constant name identifies what is meant.
    /// </summary>
    public static class AST_WriteOffsets
    {
      /// <summary>
      ///     Authenticate to the device via Rest API
      /// </summary>
      public const UInt32 Authenticate = 5;

      /// <summary>
      ///     Set Date and Time
      /// </summary>
      public const UInt32 SetDateTime = 16;

      /// <summary>
      ///     Write An sich GeneralSetting
      /// </summary>
      public const UInt32 WriteGeneralSettings = 80;

      /// <summary>
      ///     Write the	Field bus setting
      /// </summary>
      /// <remarks>
      ///     based on the byte array [2352] - see ST_ADSHTTP.Source.cs
      /// </remarks>
      /// <example>
      ///     var writFieldBusSetting = ((1792 &lt;&lt; 16) + (77 &lt;&lt; 24)) as int?;
      ///     var payLoad = new List&lt;byte&gt;();
      ///     payLoad.AddRange(BitConverter.GetBytes((short)AST_ReadFieldBusModeEnum.FieldBus));
      ///     payLoad.AddRange(BitConverter.GetBytes((short)AST_ReadFieldBusTypeEnum.FbTypeProfibus));
      ///     payLoad.AddRange(BitConverter.GetBytes((short)AST_ReadTypeEnum.FieldNoModule));
      ///     var ipAddress = "127.000.000.001";
      ///     var subNet = "255.255.255.000";
      ///     var gateway = "000.000.000.000";
      ///     payLoad.AddRange(Encoding.ASCII.GetBytes(ipAddress));
      ///     payLoad.Add(0);
      ///     payLoad.AddRange(Encoding.ASCII.GetBytes(subNet));
      ///     payLoad.Add(0);
      ///     payLoad.AddRange(Encoding.ASCII.GetBytes(gateway));
      ///     payLoad.Add(0);
      ///     payLoad.Add(0);
      ///     var bootp = "FALSE";
      ///     payLoad.AddRange(bootp == "TRUE" ? BitConverter.GetBytes(1) : BitConverter.GetBytes(0));
      ///     var dhcp = "FALSE";
      ///     payLoad.AddRange(dhcp == "TRUE" ? BitConverter.GetBytes(1) : BitConverter.GetBytes(0));
      ///     var byteOffset = (132 - payLoad.Count) / 4;
      ///     for (var i = 0; i &lt; byteOffset; i++)
      ///         payLoad.AddRange(BitConverter.GetBytes((int)0));
      ///     payLoad.AddRange(BitConverter.GetBytes(12 * 1000));
      ///     Client.WriteBytes(ADS_ADSState.AdsStateNormal, (UInt32)writFieldBusSetting, 0,
      ///                       (UInt32)payLoad.Count, payLoad.ToArray());
      ///     the following table shows the used areas and the data types and lenght for the fieldbus write operation
      ///     Object                 | Address      | Length    | Type      | Description
      ///     -----------------------|--------------|-----------|-----------|-----------
      ///     FieldBusMode           | 2352         | 2         | I2        | see ST_ReadFieldBusModeEnum
      ///     FieldBusFieldBusType   | 2354         | 2         | I2        | see ST_ReadFieldBusTypeEnum
      ///     FieldBusEthernetType   | 2356         | 2         | I2        | see ST_ReadFieldBusEthernetTypeEnum
      ///     IpAddress              | 2358         | 17        | ByValTStr | see below
      ///     Subnet                 | 2375         | 17        | ByValTStr | see below
      ///     Gateway                | 2392         | 17        | ByValTStr | see below
      ///     Dhcp                   | 2408         | 1         | I1        | true - is http String
      ///     Bootp                  | 2409         | 1         | I1        | true - is http String
      ///     ProfibusAddress        | 2412         | 4         | I4        | http use device specific
      ///     StationName            | 2416         | 17        | ByValTStr | station name
      /// </example>
      /// <remarks>
      ///  <para>an ALIGNMENT for the byte positions is needed</para>
      ///  <code>var byteOffset = (132 - payload.Count) / 4;
      ///&#160;
      ///var dummy = new List&lt;byte&gt;();
      ///for (var i = 0; i &lt; byteOffset; i++)
      ///  dummy.AddRange(BitConverter.GetBytes((Int32)0));
      ///&#160;
      ///payload.AddRange(dummy);&#160;</code>
      /// </remarks>
      public const UInt32 WriteFieldbusSetting = 256;

      /// <summary>
      ///     Write Data for the selected tool
      /// </summary>
      public const UInt32 WriteToolDataByString = 517;

      /// <summary>
      ///     Write SystemData
      /// </summary>
      public const UInt32 WriteSystemDataByString = 773;

      /// <summary>
      ///     Write SystemData
      /// </summary>
      public const UInt32 SetSystemData = 768;

      /// <summary>
      /// Write Program string
      /// </summary>
      public const UInt32 WriteProgramString = 1792;

      /// <summary>
      /// Save the Curve (only XSafe)
      /// </summary>
      public const UInt32 SaveCurveData = 1808;

      /// <summary>
      ///     Backup the selected Data
      /// </summary>
      public const UInt32 BackupData = 1824;

      /// <summary>
      ///     Creates a system image.
      ///     It takes a while (several minutes) and it requires a SUPER-USER - level.
      /// </summary>
      public const UInt32 CreateSystemImage = 1829;

      /// <summary>
      ///     Restore ScrewPrograms
      /// </summary>
      public const UInt32 RestoreScrewPrograms = 1840;

      /// <summary>
      ///     Restore Settings
      /// </summary>
      public const UInt32 RestoreDefaultSettings = 1856;

      /// <summary>
      ///     Restore IndividualSettings
      /// </summary>
      public const UInt32 RestoreIndividualSettings = 1872;

      /// <summary>
      ///     Restart the Controller
      /// </summary>
      public const UInt32 RestartController = 2384;

      /// <summary>
      ///     Write ASTSetCalibrationValue
      /// </summary>
      public const UInt32 ASTSetCalibrationValue = 65792;
    }
}
