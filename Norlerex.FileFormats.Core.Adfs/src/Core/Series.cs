using System.Collections.Generic;
using Norlerex.Core.Internationalisation.Units.Infrastructure;

namespace Norlerex.FileFormats.Core.Standard.Model.Series
{
    /// <summary>
    /// Kind of a measured curve.
    /// </summary>
    public enum SeriesType
    {
        Torque,
        RotationSpeed,
        RotationAngle,
        Force,
        Travel,
        TravelSpeed,
        ProcessStep,
        PiercingRecognition,
        Gobbacken,
        SpindleCurrent,
        MotorCurrent,
        HoldDownPosition,
        SpindlePosition,
        SpindleSetpoint,
        ForceSetpoint,
        Found,
        HoldDownSetpoint,
        MotorCurrentScrew
    }

    /// <summary>
    /// One curve: its units, its points in file order and the notes shown to the user.
    /// </summary>
    public class MeasuredSerie
    {
        public MeasuredSerie(IUnit unitX, IUnit unitY)
        {
            UnitX = unitX;
            UnitY = unitY;
        }

        public IUnit UnitX { get; }
        public IUnit UnitY { get; }
        public SeriesType SeriesType { get; set; }
        public bool IsInternalCurve { get; set; }
        public List<MeasuredPoint> Points { get; } = new List<MeasuredPoint>();
        public List<Annotation> AnnotationsForUser { get; } = new List<Annotation>();

        public void AddPoint(MeasuredPoint point)
        {
            Points.Add(point);
        }
    }

    public class MeasuredPoint
    {
        public MeasuredPoint(IUnit x, IUnit y)
        {
            X = x;
            Y = y;
        }

        public IUnit X { get; }
        public IUnit Y { get; }
    }

    /// <summary>
    /// A text placed at a value of a serie, e.g. the name of a process step.
    /// </summary>
    public class Annotation
    {
        public Annotation(double value, string text)
        {
            Value = value;
            Text = text;
        }

        public double Value { get; }
        public string Text { get; }
    }
}
