// Stand-in for the OpenProtocolInterpreter package (not served by any registry): the value enums
// of a tightening result (MID 0061), written from their callers.
namespace OpenProtocolInterpreter
{
    public enum TighteningValueStatus { Low = 0, Ok = 1, High = 2 }

    public enum BatchStatus { NotOk = 0, Ok = 1, NotUsed = 2, Running = 3 }

    public enum Strategy { TorqueControl = 1, TorqueControlAngleMonitoring = 2, TorqueControlAngleControl = 3, AngleControlTorqueMonitoring = 4, Other = 99 }

    public enum TorqueValuesUnit { NewtonMeter = 1, LbfFt = 2, LbfIn = 3, KpM = 4, KgfCm = 5, OzfIn = 6, Percent = 7, Ncm = 8 }

    public enum ResultType { Tightening = 1, Loosening = 2, BatchIncrement = 3, BatchDecrement = 4 }

    public enum PostViewTorque { No = 0, Yes = 1 }
}
