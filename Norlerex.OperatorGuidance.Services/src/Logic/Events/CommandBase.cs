/*
 * Holds one screwdriving result record: date, serial number, position, program, status, duration,
 * three torque and angle pairs, file and slide number. Each Order attribute pairs a property with
 * a label and an index from 0 to 13.
 */
using System;
using System.Globalization;
using Norlerex.Core.Base.Utilitites.Attributes;

namespace Norlerex.OperatorGuidance.Services.Logic.Events
{
  public class CommandBase
  {
    /// <summary>
    /// Date is filled when the object is built, from local time formatted in the current UI
    /// culture, so it holds the creation time unless it is overwritten.
    /// </summary>
    [Order(Name = nameof(Date), Index = 0)]
    public string Date { get; set; } = DateTime.Now.ToString(CultureInfo.CurrentUICulture);

    [Order(Name = "Serial number", Index = 1)]
    public string SerialNumber { get; set; }

    [Order(Name = nameof(Position), Index = 2)]
    public int Position { get; set; }

    [Order(Name = "Screwdriving program", Index = 3)]
    public string SequenceNumber { get; set; }

    [Order(Name = "Status", Index = 4)]
    public bool WasIo { get; set; }

    [Order(Name = nameof(Duration), Index = 5)]
    public string Duration { get; set; }

    [Order(Name = "Torque1", Index = 6)]
    public string Torque { get; set; }

    [Order(Name = "Angle1", Index = 7)]
    public string Angle { get; set; }

    [Order(Name = nameof(Torque2), Index = 8)]
    public string Torque2 { get; set; }

    [Order(Name = nameof(Angle2), Index = 9)]
    public string Angle2 { get; set; }

    [Order(Name = nameof(Torque3), Index = 10)]
    public string Torque3 { get; set; }

    [Order(Name = nameof(Angle3), Index = 11)]
    public string Angle3 { get; set; }

    [Order(Name = nameof(FileName), Index = 12)]
    public string FileName { get; set; }

    [Order(Name = nameof(SlideNumber), Index = 13)]
    public int SlideNumber { get; set; }

    /// <summary>
    /// Carries no Order attribute, unlike every other property here.
    /// </summary>
    public bool WasFromPreviousAttempt { get; set; }
  }
}
