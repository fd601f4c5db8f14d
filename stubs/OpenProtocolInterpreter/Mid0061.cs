// Stand-in for the OpenProtocolInterpreter package (not served by any registry): MID 0061
// "last tightening result data", parsed from the revision 1 data fields (each one a two-digit
// parameter number followed by its fixed-width value) after the 20-character header.
using System;
using System.Globalization;

namespace OpenProtocolInterpreter.Tightening
{
    public class Mid0061
    {
        public const int MID = 61;

        public int CellId { get; set; }
        public int ChannelId { get; set; }
        public string TorqueControllerName { get; set; }
        public string VinNumber { get; set; }
        public int JobId { get; set; }
        public int ParameterSetId { get; set; }
        public int BatchSize { get; set; }
        public int BatchCounter { get; set; }
        public bool TighteningStatus { get; set; }
        public TighteningValueStatus TorqueStatus { get; set; }
        public TighteningValueStatus AngleStatus { get; set; }
        public decimal TorqueMinLimit { get; set; }
        public decimal TorqueMaxLimit { get; set; }
        public decimal TorqueFinalTarget { get; set; }
        public decimal Torque { get; set; }
        public int AngleMinLimit { get; set; }
        public int AngleMaxLimit { get; set; }
        public int AngleFinalTarget { get; set; }
        public int Angle { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime LastChangeInParameterSet { get; set; }
        public BatchStatus BatchStatus { get; set; }
        public long TighteningId { get; set; }

        // Fields of revisions 2 to 7; Parse reads revision 1 only, so they keep their defaults.
        public Strategy Strategy { get; set; }
        public TighteningValueStatus RundownAngleStatus { get; set; }
        public TighteningValueStatus CurrentMonitoringStatus { get; set; }
        public TighteningValueStatus SelftapStatus { get; set; }
        public TighteningValueStatus PrevailTorqueMonitoringStatus { get; set; }
        public TighteningValueStatus PrevailTorqueCompensateStatus { get; set; }
        public int RundownAngleMin { get; set; }
        public int RundownAngleMax { get; set; }
        public int RundownAngle { get; set; }
        public int CurrentMonitoringMin { get; set; }
        public int CurrentMonitoringMax { get; set; }
        public int CurrentMonitoringValue { get; set; }
        public decimal SelftapMin { get; set; }
        public decimal SelftapMax { get; set; }
        public decimal SelftapTorque { get; set; }
        public decimal PrevailTorqueMonitoringMin { get; set; }
        public decimal PrevailTorqueMonitoringMax { get; set; }
        public decimal PrevailTorque { get; set; }
        public int JobSequenceNumber { get; set; }
        public int SyncTighteningId { get; set; }
        public string ToolSerialNumber { get; set; }
        public string ParameterSetName { get; set; }
        public TorqueValuesUnit TorqueValuesUnit { get; set; }
        public ResultType ResultType { get; set; }
        public string IdentifierResultPart2 { get; set; }
        public string IdentifierResultPart3 { get; set; }
        public string IdentifierResultPart4 { get; set; }
        public string CustomerTighteningErrorCode { get; set; }
        public decimal PrevailTorqueCompensateValue { get; set; }
        public decimal CompensatedAngle { get; set; }
        public decimal FinalAngleDecimal { get; set; }
        public decimal StartFinalAngle { get; set; }
        public PostViewTorque PostViewTorqueActivated { get; set; }
        public decimal PostViewTorqueHigh { get; set; }
        public decimal PostViewTorqueLow { get; set; }
        public int NumberOfStagesInMultistage { get; set; }
        public int NumberOfStageResults { get; set; }

        /// <summary>Field widths of revision 1, parameters 01 to 23.</summary>
        private static readonly int[] Widths = { 4, 2, 25, 25, 2, 3, 4, 4, 1, 1, 1, 6, 6, 6, 6, 5, 5, 5, 5, 19, 19, 1, 10 };

        public static Mid0061 Parse(string package)
        {
            var fields = new string[Widths.Length];
            var position = 20;
            for (var i = 0; i < Widths.Length && position + 2 + Widths[i] <= package.Length; i++)
            {
                fields[i] = package.Substring(position + 2, Widths[i]);
                position += 2 + Widths[i];
            }

            return new Mid0061
            {
                CellId = Int(fields[0]), ChannelId = Int(fields[1]),
                TorqueControllerName = fields[2]?.Trim(), VinNumber = fields[3]?.Trim(),
                JobId = Int(fields[4]), ParameterSetId = Int(fields[5]),
                BatchSize = Int(fields[6]), BatchCounter = Int(fields[7]),
                TighteningStatus = fields[8] == "1",
                TorqueStatus = (TighteningValueStatus)Int(fields[9]), AngleStatus = (TighteningValueStatus)Int(fields[10]),
                TorqueMinLimit = Int(fields[11]) / 100m, TorqueMaxLimit = Int(fields[12]) / 100m,
                TorqueFinalTarget = Int(fields[13]) / 100m, Torque = Int(fields[14]) / 100m,
                AngleMinLimit = Int(fields[15]), AngleMaxLimit = Int(fields[16]),
                AngleFinalTarget = Int(fields[17]), Angle = Int(fields[18]),
                Timestamp = Date(fields[19]), LastChangeInParameterSet = Date(fields[20]),
                BatchStatus = (BatchStatus)Int(fields[21]), TighteningId = fields[22] == null ? 0 : long.Parse(fields[22], CultureInfo.InvariantCulture)
            };
        }

        private static int Int(string field) => string.IsNullOrWhiteSpace(field) ? 0 : int.Parse(field, CultureInfo.InvariantCulture);

        private static DateTime Date(string field) =>
            field == null ? default : DateTime.ParseExact(field, "yyyy-MM-dd:HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
