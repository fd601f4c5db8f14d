using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model
{
    /// <summary>
    /// Instances of this step model are declared with a fixed array size of 50 through the
    /// ArrayDimensions attribute. MustBeActivated and IsActivated hold separate values; neither
    /// setter changes the other.
    /// </summary>
    [ArrayDimensions(50)]
    public class ScrewdrivingStep
    {
        /// <summary>
        /// Contains detailed information about step type.
        /// </summary>
        public StepType ScrewdrivingStepType { get; set; }

        /// <summary>
        /// Defines if step must be checked in manual step mode (not configurable and fixed by AST).
        /// </summary>
        public bool MustBeActivated { get; set; }

        /// <summary>
        /// Defines if step should be checked in manual step mode (default value targeted by AST, but configurable in the system configuration).
        /// </summary>
        public bool IsActivated { get; set; }
    }
}
