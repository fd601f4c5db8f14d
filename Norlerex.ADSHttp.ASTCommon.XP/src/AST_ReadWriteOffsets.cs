using System;

namespace Norlerex.ADSHttp.ASTCommon.XP
{
    /// <summary>
    /// Offsets usable for both read and write. The ByString values are the matching read groups
    /// plus 5, for example 512 + 5 = 517 and 768 + 5 = 773.
    /// </summary>
    public static class AST_ReadWriteOffsets
    {
      /// <summary>
      ///     Read An sich GeneralSetting Data
      /// </summary>
      public const UInt32 ReadGeneralSetting = 80;

      /// <summary>
      ///     Read An sich GeneralSetting Data with Reload of the Controller
      /// </summary>
      public const UInt32 ReadGeneralSetting_withReload = 85;

      /// <summary>
      ///     Read An sich ToolDataByString
      /// </summary>
      public const UInt32 ReadToolDataByString = 517;

      /// <summary>
      ///     Read An sich ToolStateByString
      /// </summary>
      public const UInt32 ReadToolStateByString = 518;

      /// <summary>
      ///     Read An sich ToolDataByString with Reload of the Controller
      /// </summary>
      public const UInt32 ReadToolDataByString_withReload = 1285;

      /// <summary>
      ///     Read An sich ToolStateByString with Reload of the Controller
      /// </summary>
      public const UInt32 ReadToolStateByString_withReload = 1286;

      /// <summary>
      ///     Read An sich SystemData By String
      /// </summary>
      public const UInt32 ReadSystemDataByString = 773;

      /// <summary>
      ///     Read An sich SystemData By String with Reload of the Controller
      /// </summary>
      public const UInt32 ReadSystemDataByString_withReload = 1541;

      /// <summary>
      ///     NoLoadCurrentAdjustment
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment = 2368;

      /// <summary>
      ///     NoLoadCurrentAdjustment StartTest
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment_IndexOffset_Start = 1;

      /// <summary>
      ///     NoLoadCurrentAdjustment_IndexOffset_Status
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment_IndexOffset_Status = 2;

      /// <summary>
      ///     NoLoadCurrentAdjustment_IndexOffset_Result
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment_IndexOffset_Result = 3;

      /// <summary>
      ///     NoLoadCurrentAdjustment_IndexOffset_Reset
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment_IndexOffset_Reset = 4;

      /// <summary>
      ///     NoLoadCurrentAdjustment_IndexOffset_DebugMessages
      /// </summary>
      public const UInt32 NoLoadCurrentAdjustment_IndexOffset_DebugMessages = 5;
    }
}
