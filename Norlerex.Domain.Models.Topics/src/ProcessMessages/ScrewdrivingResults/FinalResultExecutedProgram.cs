namespace Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults
{
    using System;

    /// <summary>
    /// A FinalResultExecutedProgram
    /// </summary>
    public class FinalResultExecutedProgram
    {
        /// <summary>
        /// Gets or sets the program number.
        /// </summary>
        /// <value>
        /// The program number.
        /// </value>
        public int ProgramNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the program.
        /// </summary>
        /// <value>
        /// The name of the program.
        /// </value>
        public string ProgramName { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public object Parameters { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Parameters is typed as object and is left out of the text. Only the number and the
            // name are logged, so this line stays short whatever the parameter payload holds. A
            // null name gives an empty segment.
            return $"ProgramNumber: {this.ProgramNumber}; ProgramName: {this.ProgramName}";
        }
    }
}
