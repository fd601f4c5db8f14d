/*
 * Declares the unit enumerations, a parameter-kind enumeration and two interfaces used by the
 * grid's attribute lookups. Every unit enum begins with none, so none is value 0 and the default
 * of an unset field. Several unit enums add short aliases that share the value of a longer member
 * rather than adding new values.
 */
using System.Globalization;
using System.Windows.Forms;

namespace nNorlerexGrid
{
    #region Unit_Lengthes
    public enum Lengthes
    {
        none,
        Inch,
        Millimeter,
        micro_m,
        /// <summary>
        /// An alias has the same underlying value as Millimeter, so parsing either name yields the
        /// same value, and ToString on that value may return either name.
        /// </summary>
        mm = Millimeter
    }

    #endregion Unit_Lengthes

    #region Unit_Force
    public enum Forces
    {
        none,
        Newton,
        PoundForce,
        KilogrammForce,
        N = Newton
    }
    #endregion Unit_Force

    #region Unit_Momentum
    public enum MomentumEnum
    {
        none,
        NewtonMeter,
        NewtonCentimeter,
        FootPound,
        InchPound,
        KilogrammMeter,
        KilogrammCentimeter,
        CNm,
        mNm,
        mCNm,
        /// <summary>
        /// Unknown is a normal member listed before the aliases, so it gets the next value after
        /// mCNm, and the three aliases below add no new values.
        /// </summary>
        Unknown,
        Nm = NewtonMeter,
        NCm = NewtonCentimeter,
        Mgm = KilogrammMeter
    }
    #endregion Unit_Momentum

    #region Unit_Temperature
    public enum Temperature
    {
        none,
        GradCelsius,
        GradFahrenheit,
    }
    #endregion Unit_Temperature

    #region Unit_Speed
    public enum Speed
    {
        none,
        MillimeterPerSeccond,
        InchPerSeccond,
        mps,
        mmps = MillimeterPerSeccond,
        /// <summary>
        /// MsProSec aliases mps, not mmps, so it equals mps.
        /// </summary>
        MsProSec = mps
    }
    #endregion Unit_Speed

    #region Unit_Acceleration_lin
    public enum AccelerationLin
    {
        none,
        MillimeterPerSquareSeccond,
        InchPerSquareSeccond
    }
    #endregion Unit_Acceleration_lin

    #region Unit_Acceleration_rot
    public enum AccelerationRot
    {
        none,
        RadPerSquareSeccond
    }
    #endregion Unit_Acceleration_rot

    #region Unit_Rotation_Speed
    public enum RotationSpeed
    {
        none,
        RoundsPerMinute,
        UmdrehugenProMinute
    }
    #endregion Unit_Rotation_Speed

    #region Unit_Current
    public enum Current
    {
        none,
        Ampere,
        Milliamper
    }
    #endregion Unit_Current

    #region Unit_Times
    public enum Times
    {
        none,
        millisecconds,
        seconds  
    }
    #endregion Unit_Times

    #region Unit_Fraction
    public enum Fraction
    {
        none,
        Percent   
    }
    #endregion Unit_Fraction

    #region Unit_Angle
    public enum AngleStuff
    {
        none,
        grad,
        rad,
        /// <summary>
        /// degree shares its value with grad, so the two compare equal.
        /// </summary>
        degree = grad
    }
    #endregion Unit_Angle


    #region Parameter_Typ
    /// <summary>
    /// Has no none member, so VorgabeParameter is value 0 and the default.
    /// </summary>
    public enum ParameterTyp
    {
        VorgabeParameter,
        Ueberwachungsparameter,
        Zielparameter
    }
    #endregion Parameter_Typ



    /// <summary>
    /// Interface for enums to overwrite unit-strings with own tags and take these in the UnitCommon.Recalculate method
    /// </summary>
    public interface UnitEx
    {
        /// <summary>
        /// Method to take unit of UnitEx interface enums
        /// </summary>
        dynamic getUnit();
    }

    /// <summary>
    /// Interface for decimal types
    /// </summary>
    public interface iDecimalAttribute
    {
        /// <summary>
        /// Turns a value into display text; the overload taking a CultureInfo lets the caller fix
        /// number formatting rather than relying on the current culture.
        /// </summary>
        string getDisplayString(object value);
        string getDisplayString(object value, System.Globalization.CultureInfo culture);
    }








}
