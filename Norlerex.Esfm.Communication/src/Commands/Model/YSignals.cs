/*
 * Keeps the fourteen Y signal flags together as one mutable snapshot. AssignFrom overwrites every
 * flag with those of another instance, which keeps this object's identity while updating its
 * content. Equals reports whether two snapshots hold identical flags, and ToString renders them as
 * one line of name: value pairs.
 */
using System;

namespace Norlerex.Esfm.Communication.Commands.Model;

public sealed class YSignals : IEquatable<YSignals>
{
    public bool In0 { get; set; }
    public bool In1 { get; set; }
    public bool In2 { get; set; }
    public bool In3 { get; set; }
    public bool In4 { get; set; }
    public bool In5 { get; set; }
    public bool Hold { get; set; }
    public bool Svon { get; set; }
    public bool Drive { get; set; }
    public bool Reset { get; set; }
    public bool Setup { get; set; }
    public bool JogMinus { get; set; }
    public bool JogPlus { get; set; }
    public bool InputInvalidFlag { get; set; }

    /// <summary>
    /// Copies all fourteen flags in place rather than swapping the object; a null argument throws
    /// NullReferenceException when its first flag is read.
    /// </summary>
    public void AssignFrom(YSignals other)
    {
        this.In0 = other.In0;
        this.In1 = other.In1;
        this.In2 = other.In2;
        this.In3 = other.In3;
        this.In4 = other.In4;
        this.In5 = other.In5;
        this.Hold = other.Hold;
        this.Svon = other.Svon;
        this.Drive = other.Drive;
        this.Reset = other.Reset;
        this.Setup = other.Setup;
        this.JogMinus = other.JogMinus;
        this.JogPlus = other.JogPlus;
        this.InputInvalidFlag = other.InputInvalidFlag;
    }

    /// <summary>
    /// The null and same-instance checks are reference comparisons, since no == operator is defined
    /// here, and they return before any flag is compared.
    /// </summary>
    public bool Equals(YSignals other)
    {
        if (other == null)
        {
            return false;
        }

        if (other == this)
        {
            return true;
        }

        // Uses bool.Equals for each flag, which for bool matches ==; a single differing flag makes
        // the result false.
        return this.In0.Equals(other.In0)
               && this.In1.Equals(other.In1)
               && this.In2.Equals(other.In2)
               && this.In3.Equals(other.In3)
               && this.In4.Equals(other.In4)
               && this.In5.Equals(other.In5)
               && this.Hold.Equals(other.Hold)
               && this.Svon.Equals(other.Svon)
               && this.Drive.Equals(other.Drive)
               && this.Reset.Equals(other.Reset)
               && this.Setup.Equals(other.Setup)
               && this.JogMinus.Equals(other.JogMinus)
               && this.JogPlus.Equals(other.JogPlus)
               && this.InputInvalidFlag.Equals(other.InputInvalidFlag);
    }

    public override string ToString()
    {
        return $"In0: {In0}, In1: {In1}, In2: {In2}, In3: {In3}, In4: {In4}, In5: {In5}, Hold:" +
               $" {Hold}, Svon: {Svon}, Drive: {Drive}, Reset: {Reset}, Setup: {Setup}," +
               $" JogMinus: {JogMinus}, JogPlus: {JogPlus}, InputInvalidFlag: {InputInvalidFlag}";
    }
}
