namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A FinalResult
    /// </summary>
    public class FinalResult
    {
        /// <summary>
        /// Gets or sets the started executing at.
        /// </summary>
        /// <value>
        /// The started executing at.
        /// </value>
        public DateTime StartedExecutingAt { get; set; }

        /// <summary>
        /// Gets or sets the state of the process.
        /// </summary>
        /// <value>
        /// The state of the process.
        /// </value>
        public FinalResultProcessState ProcessState { get; set; }

        /// <summary>
        /// Gets or sets the executed program.
        /// </summary>
        /// <value>
        /// The executed program.
        /// </value>
        public FinalResultExecutedProgram ExecutedProgram { get; set; }

        /// <summary>
        /// Gets or sets the torque.
        /// </summary>
        /// <value>
        /// The torque.
        /// </value>
        public decimal Torque { get; set; }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>
        /// The angle.
        /// </value>
        public decimal Angle { get; set; }

        /// <summary>
        /// Gets or sets the process time.
        /// </summary>
        /// <value>
        /// The process time.
        /// </value>
        public decimal ProcessTime { get; set; }

        /// <summary>
        /// Gets or sets the curve file.
        /// </summary>
        /// <value>
        /// The curve file.
        /// </value>
        public CurveResultFile CurveFile { get; set; }

        /// <summary>
        /// Gets or sets the result file.
        /// </summary>
        /// <value>
        /// The result file.
        /// </value>
        public FinalResultFile ResultFile { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public int? ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the part serial number.
        /// </summary>
        /// <value>
        /// The part serial number.
        /// </value>
        public string PartSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the product number.
        /// </summary>
        /// <value>
        /// The product number.
        /// </value>
        public string ProductNumber { get; set; }

        /// <summary>
        /// Gets or sets the step results.
        /// </summary>
        /// <value>
        /// The step results.
        /// </value>
        public FinalStepResults StepResults { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the start time, process state and executed program are written. Torque, angle,
            // files, error code and step results are left out of the log text. ExecutedProgram
            // uses its own ToString, and a null program gives an empty segment instead of an
            // exception. The state prints as its enum name, Io or Nio.
            return string.Format("StartedExecutingAt: {0}; ProcessState: {1}; ", this.StartedExecutingAt, this.ProcessState) +
                   string.Format("ExecutedProgram: {0};", this.ExecutedProgram);
        }
    }
    /// <summary>
    /// The state the process ends
    /// </summary>
    public enum FinalResultProcessState
    {
        /// <summary>
        /// The io
        /// </summary>
        Io,

        /// <summary>
        /// The nio
        /// </summary>
        Nio
    }
}
