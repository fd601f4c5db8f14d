/*
 * Program step that sets an output port, with the port number, a reset type and a reset time
 * tagged as a time unit.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class SetOutPort : IProgramStep
    {
        /// <summary>
        /// Fixes StepType, which has no setter, and starts Errors empty so it is non-null until
        /// replaced.
        /// </summary>
        public SetOutPort()
        {
            StepType = StepType.SetOutPort;
            Errors = new List<ScrewdrivingSequenceError>();
        }
        public StepType StepType { get; }
        public List<ScrewdrivingSequenceError> Errors { get; set; }
        public int ProgParamOutPort { get; set; }
        public ResetOutPortType ProgParamResetType { get; set; }
        [Unit(UnitType.Time)] public int ProgParamResetTime { get; set; }
    }
}
