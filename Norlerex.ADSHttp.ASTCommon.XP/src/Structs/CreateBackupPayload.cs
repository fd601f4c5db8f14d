/*
 * Packed backup request: a fixed 256-character file name field followed by three one-byte flags
 * for programs, final values and curve data. With the default ANSI charset this is 259 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.ADSHttp.ASTCommon.XP.Structs
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CreateBackupPayload
    {
        /// <summary>
        /// ByValTStr keeps a terminating null inside the 256 characters, so at most 255 characters
        /// of the name are marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string FileName;

        [MarshalAs(UnmanagedType.I1)]
        public bool Programs;

        [MarshalAs(UnmanagedType.I1)]
        public bool FinalValues;

        [MarshalAs(UnmanagedType.I1)]
        public bool CurveData;

        #region Overrides

        public override string ToString()
        {
            return
                $"FileName: {FileName}; WithPrograms: {Programs}; WithFinalValues: {FinalValues}; WithCurveData: {CurveData}";
        }

        #endregion Overrides
    }
}
