/*
 * Writes a reset-output step's port number into OutputNO of a ProgramStepEx copy and returns it.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class ResetOutPortSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(ResetOutPort resetOutPort, ProgramStepEx resetOutPortSequenceEx)
        {
            // Port numbers outside -128 to 127 do not survive the sbyte cast unchanged.
            resetOutPortSequenceEx.OutputNO = (sbyte)resetOutPort.ProgParamOutPort;
            return resetOutPortSequenceEx;
        }
    }
}
