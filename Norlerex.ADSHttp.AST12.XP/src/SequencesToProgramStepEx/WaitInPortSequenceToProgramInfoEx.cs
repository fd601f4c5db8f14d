/*
 * Copies an input-wait step's input number and maximum wait into a ProgramStepEx copy and returns
 * it.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class WaitInPortSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(WaitInPort waitInPort, ProgramStepEx waitInPortSequenceEx)
        {
            waitInPortSequenceEx.InputNo = (sbyte)waitInPort.ProgParamInPort;
            // ProgParamMaxWait fills the same MaxWaitTime field that several fastening mappers use
            // for screw time.
            waitInPortSequenceEx.MaxWaitTime = waitInPort.ProgParamMaxWait;
            return waitInPortSequenceEx;
        }
    }
}
