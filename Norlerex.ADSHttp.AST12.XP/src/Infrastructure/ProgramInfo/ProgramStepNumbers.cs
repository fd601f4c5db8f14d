using System.ComponentModel.Composition;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;

namespace Norlerex.ADSHttp.AST12.XP.Infrastructure.ProgramInfo
{
    /// <summary>The block of a program step: the number of its step type.</summary>
    [Export]
    public class ProgramStepToBlockNumber
    {
        public byte GetBlockNumberForStep(StepType stepType) => (byte)stepType;
    }

    /// <summary>The function of a program step within its block: the number of its step type.</summary>
    [Export]
    public class ProgramStepToFunctionNumber
    {
        public byte GetFunctionNumberForStep(IProgramStep step) => (byte)step.StepType;
    }
}
