namespace Norlerex.Schraubkurve
{
    /// <summary>
    /// This class will be used to fetch header informations from the PTXX data file.
    /// </summary>
    class HeaderInformations
    {
        public short Tag { get; set; }
        public string ScrewdriverName { get; set; }
        public int Transmission { get; set; }
        public short Efficiency { get; set; }
        public int Increments { get; set; }
        public int CalibrationValue { get; set; }
        public short Size { get; set; }
        public int RemainingBytes { get; set; }

        public short TorqueShift { get; set; }

        /// <summary>
        /// Replaces the array with a new one of 15 elements, the same length as the initial value.
        /// </summary>
        public void ResetItems() => Items = new ScrewingDataType[ScrewingDataConstants.NoOfScrewingDataTypes];

        public ScrewingDataType[] Items { get; set; } = new ScrewingDataType[ScrewingDataConstants.NoOfScrewingDataTypes];
    }
}
