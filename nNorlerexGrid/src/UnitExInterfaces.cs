namespace nNorlerexGrid
{
    /// <summary>
    /// Marker interfaces of the unit attribute classes (*Ex), one per kind of unit.
    /// </summary>
    public interface iLengthUnitEx { }
    public interface iAngleUnitEx { }
    public interface iMomentumEx { }
    public interface iForceEx { }
    public interface iTimeEx { }
    public interface iRotationSpeedEx { }
    public interface iSpeedEx { }
    public interface iAccelerationLinEx { }
    public interface iAccelerationRotEx { }
    public interface iCurrentEx { }
    public interface iFractionEx { }
    public interface iTemperatureEx { }
}
