/*
 * Program step that waits on an input port, with the port number and a maximum wait tagged as a
 * time unit.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class WaitInPort : IProgramStep
    {
        /// <summary>
        /// Fixes StepType, which has no setter, and starts Errors as an empty list.
        /// </summary>
        public WaitInPort()
        {
            StepType = StepType.WaitInPort;
            Errors = new List<ScrewdrivingSequenceError>();
        }
        public StepType StepType { get; }
        public List<ScrewdrivingSequenceError> Errors { get; set; }
        public int ProgParamInPort { get; set; }
        [Unit(UnitType.Time)] public int ProgParamMaxWait { get; set; }
    }
}
