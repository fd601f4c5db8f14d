namespace Norlerex.Ast.Communication.FinalResults.Model
{
    /// <summary>
    /// Represents a Value from a Step from a {Hardware}/Final-Results-Curves.csv file.
    /// </summary>
    public sealed class FinalResultValue
    {
        /// <summary>
        /// Holds the angle as read from the file, or the torque in base units.
        /// </summary>
        public decimal PhysicalValue { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Returns the basic string
        /// </summary>
        public override string ToString()
        {
            return $"PhysicalValue: {this.PhysicalValue} Description: {this.Description}";
        }
    }
}
