/*
 * Fills the output number, reset type and reset time of a set-output step into a ProgramStepEx
 * copy and returns it.
 */
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;

namespace Norlerex.ADSHttp.AST12.XP.SequencesToProgramStepEx
{
    public static class SetOutPortSequenceToProgramInfoEx
    {
        public static ProgramStepEx Map(SetOutPort setOutPort, ProgramStepEx setOutPortSequenceEx)
        {
            setOutPortSequenceEx.OutputNO = (sbyte)setOutPort.ProgParamOutPort;
            // Port and reset type pass through sbyte casts, so only -128 to 127 arrive unchanged.
            // The reset time goes to TimeDisable without a cast.
            setOutPortSequenceEx.ResetOutPortType = (sbyte)setOutPort.ProgParamResetType;
            setOutPortSequenceEx.TimeDisable = setOutPort.ProgParamResetTime;
            return setOutPortSequenceEx;
        }
    }
}
