namespace Norlerex.Schraubkurve.Interface
{
    /// <summary>Type of a header item: standard curve items are read by their ScrewingDataConvertItems id, all others as special items.</summary>
    enum ScrewingDataItemTypes
    {
        itStandardCurveItem = 0
    }

    /// <summary>Id of a standard curve item.</summary>
    enum ScrewingDataConvertItems
    {
        Speed,
        Torque,
        Angle,
        Position,
        Current,
        Temperature,
        Error,
        CoilTemp,
        TorqueMeasUnit1,
        AngleMeasUnit1,
        EffectedTorqueMotor,
        CurrentAngleMotor,
        TorqueMeasUnit2,
        AngleMeasUnit2
    }

    /// <summary>Id of a special curve item.</summary>
    enum ScrewingDataSpecialItems
    {
        Extra1,
        Extra2,
        Extra3,
        Extra4,
        Extra5
    }

    /// <summary>Torque unit of the shown curves; the value indexes ScrewingDataConstants.TorqueFactors.</summary>
    public enum TorqueUnits
    {
        Nm,
        Ncm,
        ftlb,
        inlb,
        kgm,
        kgcm
    }
}
