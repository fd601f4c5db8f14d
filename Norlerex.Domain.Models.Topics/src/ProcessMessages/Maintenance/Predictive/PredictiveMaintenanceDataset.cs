namespace Norlerex.Domain.Models.Topics.ProcessMessages.Maintenance.Predictive
{
    using System;

    /// <summary>
    /// A PredictiveMaintenanceDataset
    /// </summary>
    public class PredictiveMaintenanceDataset
    {
        /// <summary>
        /// Gets or sets the type of the algorithm.
        /// </summary>
        /// <value>
        /// The type of the algorithm.
        /// </value>
        public AlgorithmType AlgorithmType { get; set; }

        /// <summary>
        /// Gets or sets the summed up wear value.
        /// </summary>
        /// <value>
        /// The summed up wear value.
        /// </value>
        public decimal SummedUpWearValue { get; set; }

        /// <summary>
        /// Gets or sets the increasement of wear value per day.
        /// </summary>
        /// <value>
        /// The increasement of wear value per day.
        /// </value>
        public decimal IncreasementOfWearValuePerDay { get; set; }

        /// <summary>
        /// Gets or sets the device sub serialnumber.
        /// </summary>
        /// <value>
        /// The device sub serialnumber.
        /// </value>
        public string DeviceSubSerialnumber { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // DeviceSubSerialnumber is not logged. The decimal values are written using the
            // current culture. AlgorithmType has a single member, which is also its default value
            // 0, so a payload that does not set it still reads FirstAdaptiveDfsWearAlgorithm. Some
            // labels lack a space after the colon, so parsers of this text must not rely on one.
            return $"SummedUpWearValue: {this.SummedUpWearValue}; IncreasementOfWearValuePerDay:{this.IncreasementOfWearValuePerDay}; " +
                $"AlgorithmType:{this.AlgorithmType};";
        }
    }
    /// <summary>
    /// The type of the algorithm
    /// </summary>
    public enum AlgorithmType
    {
        /// <summary>
        /// The first adaptive DFS wear algorithm
        /// </summary>
        FirstAdaptiveDfsWearAlgorithm
    }
}
