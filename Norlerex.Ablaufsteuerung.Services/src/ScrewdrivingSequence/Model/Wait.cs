/*
 * Program step that waits; its one parameter is a wait value tagged as a time unit.
 */
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Core.Internationalisation.Attributes;
using Norlerex.Core.Internationalisation.Units;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    public sealed class Wait: IProgramStep
    {
        /// <summary>
        /// Fixes StepType, which has no setter, and starts Errors as an empty list.
        /// </summary>
        public Wait()
        {
            StepType = StepType.Wait;
            Errors = new List<ScrewdrivingSequenceError>();
        }
        public StepType StepType { get; }
        public List<ScrewdrivingSequenceError> Errors { get; set; }
        [Unit(UnitType.Time)] public int ProgParamWait { get; set; }
    }
}
