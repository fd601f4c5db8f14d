/*
 * Holds the fourteen X signal flags as one mutable snapshot. AssignFrom copies every flag from
 * another instance, so an existing object can be refreshed in place instead of replaced. Equals
 * compares all fourteen flags, so two snapshots can be checked for a change. ToString writes the
 * flags out as name: value pairs on one line.
 */
using System;

namespace Norlerex.Esfm.Communication.Commands.Model;

public sealed class XSignals : IEquatable<XSignals>
{
    public bool Out0 { get; set; }
    public bool Out1 { get; set; }
    public bool Out2 { get; set; }
    public bool Out3 { get; set; }
    public bool Out4 { get; set; }
    public bool Out5 { get; set; }
    public bool Busy { get; set; }
    public bool ServoReady { get; set; }
    public bool SetOn { get; set; }
    public bool InPosition { get; set; }
    public bool Area1 { get; set; }
    public bool Area2 { get; set; }
    public bool EmergencyStop { get; set; }
    public bool Alarm { get; set; }

    /// <summary>
    /// Copies each flag one by one, so every holder of a reference to this instance sees the new
    /// values; passing null throws NullReferenceException on the first read.
    /// </summary>
    public void AssignFrom(XSignals other)
    {
        this.Out0 = other.Out0;
        this.Out1 = other.Out1;
        this.Out2 = other.Out2;
        this.Out3 = other.Out3;
        this.Out4 = other.Out4;
        this.Out5 = other.Out5;
        this.Busy = other.Busy;
        this.ServoReady = other.ServoReady;
        this.SetOn = other.SetOn;
        this.InPosition = other.InPosition;
        this.Area1 = other.Area1;
        this.Area2 = other.Area2;
        this.EmergencyStop = other.EmergencyStop;
        this.Alarm = other.Alarm;
    }

    /// <summary>
    /// Null yields false and the same reference yields true before any flag is read; both checks
    /// compare references because the class defines no == operator.
    /// </summary>
    public bool Equals(XSignals other)
    {
        if (other == null)
        {
            return false;
        }

        if (other == this)
        {
            return true;
        }

        // Otherwise the result is true only when all fourteen flags match; ServoReady.Equals gives
        // the same result as == does for bool.
        return this.Out0 == other.Out0
               && this.Out1 == other.Out1
               && this.Out2 == other.Out2
               && this.Out3 == other.Out3
               && this.Out4 == other.Out4
               && this.Out5 == other.Out5
               && this.Busy == other.Busy
               && this.ServoReady.Equals(other.ServoReady)
               && this.SetOn == other.SetOn
               && this.InPosition == other.InPosition
               && this.Area1 == other.Area1
               && this.Area2 == other.Area2
               && this.EmergencyStop == other.EmergencyStop
               && this.Alarm == other.Alarm;
    }

    public override string ToString()
    {
        return $"Out0: {Out0}, Out1: {Out1}, Out2: {Out2}, Out3: {Out3}, Out4: {Out4}, " +
               $"Out5: {Out5}, Busy: {Busy}, Busy: {Busy}, ServoReady: {ServoReady}, " +
               $"SetOn: {SetOn}, InPosition: {InPosition}, Area1: {Area1}, Area2: {Area2}," +
               $" EmergencyStop: {EmergencyStop}, Alarm: {Alarm}";
    }
}
