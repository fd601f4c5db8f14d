/*
 * Translates a curve's display name into a SeriesType through a dictionary that is built once and
 * shared by all instances. The first GetMapping call builds it under a lock. The second null check
 * inside the lock stops a thread that waited from building it again, and the volatile field makes
 * the finished dictionary visible to other threads.
 */
using System;
using System.Collections.Generic;
using Norlerex.FileFormats.Core.Standard.Model.Series;

namespace Norlerex.FileFormats.Core.Adfs.Infrastructure
{
    public class MapAdfsSeriesTypes
    {
        private static volatile Dictionary<string, SeriesType> Mapping;
        private static readonly object SyncRoot = new Object();

        public SeriesType GetMapping(string type)
        {
            if (Mapping == null)
            {
                lock (SyncRoot)
                {
                    if (Mapping == null)
                        Mapping = Map();
                }
            }

            // The lookup is exact and case-sensitive. An unmapped name throws
            // KeyNotFoundException, and a null name throws ArgumentNullException.
            return Mapping[type];
        }

        /// <summary>
        /// Keys made of two space-separated tokens are separate entries, so they map to their own
        /// types independently of the single-token keys.
        /// </summary>
        private static Dictionary<string, SeriesType> Map()
        {
            var mapping = new Dictionary<string, SeriesType>();
            mapping.Add("@TEXT_Drehmoment", SeriesType.Torque);
            mapping.Add("@TEXT_Drehzahl", SeriesType.RotationSpeed);
            mapping.Add("@TEXT_Drehwinkel", SeriesType.RotationAngle);
            mapping.Add("@TEXT_Andruckkraft", SeriesType.Force);
            mapping.Add("@TEXT_Position", SeriesType.Travel);
            mapping.Add("@TEXT_Vorschubgeschwindigkeit", SeriesType.TravelSpeed);
            mapping.Add("@TEXT_Prozessschritt", SeriesType.ProcessStep);
            mapping.Add("@TEXT_Durchdringungserkennung", SeriesType.PiercingRecognition);
            mapping.Add("@TEXT_ZustandSchnabelbacken", SeriesType.Gobbacken);
            mapping.Add("@TEXT_VorschubStrom", SeriesType.SpindleCurrent);
            mapping.Add("@TEXT_Position @TEXT_Niederhalter", SeriesType.HoldDownPosition);
            mapping.Add("@TEXT_Position @TEXT_Vorschub", SeriesType.SpindlePosition);
            mapping.Add("@TEXT_Vorschubgeschwindigkeit @TEXT_Sollwert", SeriesType.SpindleSetpoint);
            mapping.Add("@TEXT_Andruckkraft @TEXT_Sollwert", SeriesType.ForceSetpoint);
            mapping.Add("@TEXT_Gefunden", SeriesType.Found);
            mapping.Add("@TEXT_Niederhalter_Kraft @TEXT_Sollwert", SeriesType.HoldDownSetpoint);
            mapping.Add("@TEXT_Motorstrom @TEXT_Schrauber", SeriesType.MotorCurrentScrew);
            return mapping;
        }
    }
}
