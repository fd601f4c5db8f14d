/*
 * Carries one tightening result from an Open Protocol controller as event data. It is a flat,
 * mutable set of public auto-properties with no constructor, validation or behaviour, and it
 * derives from EventArgs so it can be raised through a standard .NET event. Status, strategy,
 * unit, batch and result-type fields use enums from the OpenProtocolInterpreter library, while
 * limits, targets and measured values are plain numbers. Whoever raises the event fills in the
 * properties, and any left unset keep their defaults, such as zero, null or DateTime.MinValue.
 */
using OpenProtocolInterpreter;
using System;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol.EventData;

public class OpenProtocolTighteningResultReceivedEventArgs : EventArgs
{
    public int CellId { get; set; }
    public int ChannelId { get; set; }
    public string TorqueControllerName { get; set; }
    public string VinNumber { get; set; }
    public int JobId { get; set; }
    public int ParameterSetId { get; set; }
    public int BatchSize { get; set; }
    public int BatchCounter { get; set; }
    /// <summary>
    /// This is a single overall pass flag, unlike the per-value statuses such as TorqueStatus and
    /// AngleStatus, which use the library's TighteningValueStatus enum.
    /// </summary>
    public bool TighteningStatus { get; set; }
    public TighteningValueStatus TorqueStatus { get; set; }
    public TighteningValueStatus AngleStatus { get; set; }
    public double TorqueMinLimit { get; set; }
    public double TorqueMaxLimit { get; set; }
    public double TorqueFinalTarget { get; set; }
    public double Torque { get; set; }
    /// <summary>
    /// Angle limits, target and value are ints here, while torque fields are doubles;
    /// CompensatedAngle, FinalAngleDecimal and StartFinalAngle further down are doubles too.
    /// </summary>
    public int AngleMinLimit { get; set; }
    public int AngleMaxLimit { get; set; }
    public int AngleFinalTarget { get; set; }
    public int Angle { get; set; }
    public DateTime Timestamp { get; set; }
    public DateTime LastChangeInParameterSet { get; set; }
    public BatchStatus BatchStatus { get; set; }
    /// <summary>
    /// TighteningId is a long while SyncTighteningId is an int, so copying one into the other needs
    /// a range check.
    /// </summary>
    public long TighteningId { get; set; }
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
    public double SelftapMin { get; set; }
    public double SelftapMax { get; set; }
    public double SelftapTorque { get; set; }
    public double PrevailTorqueMonitoringMin { get; set; }
    public double PrevailTorqueMonitoringMax { get; set; }
    public double PrevailTorque { get; set; }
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
    public double PrevailTorqueCompensateValue { get; set; }
    public double CompensatedAngle { get; set; }
    public double FinalAngleDecimal { get; set; }
    public double StartFinalAngle { get; set; }
    public PostViewTorque PostViewTorqueActivated { get; set; }
    public double PostViewTorqueHigh { get; set; }
    public double PostViewTorqueLow { get; set; }
    public int NumberOfStagesInMultistage { get; set; }
    public int NumberOfStageResults { get; set; }
}
