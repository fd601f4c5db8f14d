using System;
using System.Runtime.InteropServices;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP.Internal
{
    public partial class AST12NoLoadCurrentAdjustment
    {
        /// <summary>PLC answer of offsets 2 (running) and 4 (reset done).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AdjustmentFlag
        {
            [MarshalAs(UnmanagedType.I1)]
            public bool Value;
        }

        /// <summary>PLC answer of offset 3: the three no-load constants and the error of the last run.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AdjustmentResult
        {
            public int LeerlaufkonstanteA;
            public int LeerlaufkonstanteB;
            public int LeerlaufkonstanteC;
            public int ErrorGroup;
            public int ErrorNumber;
        }

        private bool HandleStart()
        {
            try
            {
                StartWebsocketMessageReceiver();
                LeerlaufstromAbgleichService.Start().GetAwaiter().GetResult();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("[AST12NoLoadCurrentAdjustment.Start] " + ex.Message);
                return false;
            }
        }

        private AdjustmentFlag GetStatus() =>
            new AdjustmentFlag { Value = LeerlaufstromAbgleichService.IsRunning().GetAwaiter().GetResult().IsRunning };

        private AdjustmentResult GetResult()
        {
            var result = LeerlaufstromAbgleichService.ReadResult().GetAwaiter().GetResult();
            return new AdjustmentResult
            {
                LeerlaufkonstanteA = result.LeerlaufkonstanteA, LeerlaufkonstanteB = result.LeerlaufkonstanteB,
                LeerlaufkonstanteC = result.LeerlaufkonstanteC, ErrorGroup = result.ErrorGroup, ErrorNumber = result.ErrorNumber
            };
        }

        private AdjustmentFlag HandleReset()
        {
            LeerlaufstromAbgleichService.Reset().GetAwaiter().GetResult();
            StopWebsocketMessageReceiver();
            return new AdjustmentFlag { Value = true };
        }
    }
}
