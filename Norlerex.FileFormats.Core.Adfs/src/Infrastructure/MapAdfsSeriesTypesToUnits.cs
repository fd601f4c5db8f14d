/*
 * Chooses the unit type for a series type and wraps a number in it. AdfsFormat calls Map once with
 * zero to learn a series' Y unit, then once per point with the measured value. Every point
 * therefore gets the same unit type as its series.
 */
using System;
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using Norlerex.Core.Internationalisation.Units.Model;
using Norlerex.FileFormats.Core.Standard.Model.Series;
using Force = Norlerex.Core.Internationalisation.Units.Model.Force;
using Length = Norlerex.Core.Internationalisation.Units.Model.Length;
using Time = Norlerex.Core.Internationalisation.Units.Model.Time;

namespace Norlerex.FileFormats.Core.Adfs.Infrastructure
{
    public class MapAdfsSeriesTypesToUnits
    {
        /// <summary>
        /// Several series types share a unit. Travel, travel speed, piercing recognition, all
        /// positions and the spindle setpoint use Length. Process step, Gobbacken and Found use
        /// NoUnit. Force and both force setpoints use Force, and all three currents use Current.
        /// Any type without a case throws a plain Exception.
        /// </summary>
        public IUnit Map(SeriesType type, decimal value)
        {
            switch (type)
            {
                case SeriesType.Torque:
                    return new Torque(value);
                case SeriesType.RotationSpeed:
                    return new RotationalSpeed(value);
                case SeriesType.RotationAngle:
                    return new Angle(value);
                case SeriesType.Force:
                    return new Force(value);
                case SeriesType.Travel:
                    return new Length(value);
                case SeriesType.TravelSpeed:
                    return new Length(value);
                case SeriesType.ProcessStep:
                    return new NoUnit(value);
                case SeriesType.PiercingRecognition:
                    return new Length(value);
                case SeriesType.Gobbacken:
                    return new NoUnit(value);
                case SeriesType.SpindleCurrent:
                    return new Current(value);
                case SeriesType.MotorCurrent:
                    return new Current(value);
                case SeriesType.HoldDownPosition:
                    return new Length(value);
                case SeriesType.SpindlePosition:
                    return new Length(value);
                case SeriesType.SpindleSetpoint:
                    return new Length(value);
                case SeriesType.ForceSetpoint:
                    return new Force(value);
                case SeriesType.Found:
                    return new NoUnit(value);
                case SeriesType.HoldDownSetpoint:
                    return new Force(value);
                case SeriesType.MotorCurrentScrew:
                    return new Current(value);
                default:
                    throw new Exception();
            }
        }
    }
}
