using System.Collections.Generic;

namespace Norlerex.Ast.Communication.FinalResults.Model
{
    /// <summary>
    /// Represents a Step of a File {Hardware}/Final-Results-Curves.csv within a collection of the file
    /// </summary>
    public class FinalResultStep
    {
        /// <summary>
        /// Values is never null. The parser adds an angle value first and then a torque value for
        /// each step.
        /// </summary>
        public FinalResultStep()
        {
            this.Values = new List<FinalResultValue>();
        }

        /// <summary>
        /// The order number of the Step within {Hardware}/Final-Results-Curves.csv file.
        /// </summary>
        public string SequenceNr { get; set; }

        /// <summary>
        /// Values belonging to the step
        /// </summary>
        public IList<FinalResultValue> Values { get; }

        /// <summary>
        /// Returns the basic string
        /// </summary>
        public override string ToString()
        {
            return $"SequenceNr: {this.SequenceNr} Values: {this.Values.Count}";
        }
    }
}
