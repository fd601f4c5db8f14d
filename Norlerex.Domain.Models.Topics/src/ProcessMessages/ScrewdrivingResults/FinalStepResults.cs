namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A FinalStepResults
    /// </summary>
    public class FinalStepResults
    {
        /// <summary>
        /// Gets or sets the step1.
        /// </summary>
        /// <value>
        /// The step1.
        /// </value>
        public int? Step1 { get; set; }

        /// <summary>
        /// Gets or sets the torque1.
        /// </summary>
        /// <value>
        /// The torque1.
        /// </value>
        public decimal? Torque1 { get; set; }

        /// <summary>
        /// Gets or sets the angle1.
        /// </summary>
        /// <value>
        /// The angle1.
        /// </value>
        public decimal? Angle1 { get; set; }

        /// <summary>
        /// Gets or sets the step2.
        /// </summary>
        /// <value>
        /// The step2.
        /// </value>
        public int? Step2 { get; set; }

        /// <summary>
        /// Gets or sets the torque2.
        /// </summary>
        /// <value>
        /// The torque2.
        /// </value>
        public decimal? Torque2 { get; set; }

        /// <summary>
        /// Gets or sets the angle2.
        /// </summary>
        /// <value>
        /// The angle2.
        /// </value>
        public decimal? Angle2 { get; set; }

        /// <summary>
        /// Gets or sets the step3.
        /// </summary>
        /// <value>
        /// The step3.
        /// </value>
        public int? Step3 { get; set; }

        /// <summary>
        /// Gets or sets the torque3.
        /// </summary>
        /// <value>
        /// The torque3.
        /// </value>
        public decimal? Torque3 { get; set; }

        /// <summary>
        /// Gets or sets the angle3.
        /// </summary>
        /// <value>
        /// The angle3.
        /// </value>
        public decimal? Angle3 { get; set; }

        /// <summary>
        /// Gets or sets the step nio.
        /// </summary>
        /// <value>
        /// The step nio.
        /// </value>
        public int? StepNio { get; set; }

        /// <summary>
        /// Gets or sets the torque nio.
        /// </summary>
        /// <value>
        /// The torque nio.
        /// </value>
        public decimal? TorqueNio { get; set; }

        /// <summary>
        /// Gets or sets the angle nio.
        /// </summary>
        /// <value>
        /// The angle nio.
        /// </value>
        public decimal? AngleNio { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Every value is nullable, and string.Format writes null as an empty string, so an
            // unused step shows as "Step2: ;". The twelve values are written in fixed pairs across
            // six Format calls. For example, Step1 = 1 and Torque1 = 2.5 give "Step1: 1; Torque1:
            // 2.5; ". Decimal output depends on the current culture, so the decimal separator can
            // differ by machine.
            return string.Format("Step1: {0}; Torque1: {1}; ", this.Step1, this.Torque1) +
                   string.Format("Angle1: {0}; Step2: {1}; ", this.Angle1, this.Step2) +
                   string.Format("Torque2: {0}; Angle2: {1}; ", this.Torque2, this.Angle2) +
                   string.Format("Step3: {0}; Torque3: {1}; ", this.Step3, this.Torque3) +
                   string.Format("Angle3: {0}; StepNio: {1}; ", this.Angle3, this.StepNio) +
                   string.Format("TorqueNio: {0}; AngleNio: {1};", this.TorqueNio, this.AngleNio);
        }
    }
}
