/*
 * Static helpers that ValueProcessorAst uses to find step columns by header prefix, to check a
 * row's field count and to parse a row's date and time. Column lookups return the position of the
 * first header that starts with a fixed prefix, or -1 when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations
{
    public static class ValueProcessorUtilities
    {
        /// <summary>
        /// Angle prefixes for steps 1, 2, 3 and NIO are #014, #023, #032 and #041. Any other step
        /// value returns -1 without searching.
        /// </summary>
        public static int GetAngleIndexFrom(string step, List<string> headers)
        {
            switch (step)
            {
                case "1":
                    return headers.FindIndex(x => x.StartsWith("#014", StringComparison.InvariantCulture));
                case "2":
                    return headers.FindIndex(x => x.StartsWith("#023", StringComparison.InvariantCulture));
                case "3":
                    return headers.FindIndex(x => x.StartsWith("#032", StringComparison.InvariantCulture));
                case "NIO":
                    return headers.FindIndex(x => x.StartsWith("#041", StringComparison.InvariantCulture));
            }

            return -1;
        }

        /// <summary>
        /// Torque prefixes for steps 1, 2, 3 and NIO are #010, #019, #028 and #037. Like the angle
        /// prefixes, each step is 9 above the one before.
        /// </summary>
        public static int GetTorqueIndexFrom(string step, List<string> headers)
        {
            switch (step)
            {
                case "1":
                    return headers.FindIndex(x => x.StartsWith("#010", StringComparison.InvariantCulture));
                case "2":
                    return headers.FindIndex(x => x.StartsWith("#019", StringComparison.InvariantCulture));
                case "3":
                    return headers.FindIndex(x => x.StartsWith("#028", StringComparison.InvariantCulture));
                case "NIO":
                    return headers.FindIndex(x => x.StartsWith("#037", StringComparison.InvariantCulture));
            }

            return -1;
        }



        /// <summary>
        /// A single unit column serves every step of the row.
        /// </summary>
        public static int GetMomentUnitIndex(List<string> headers)
        {
            return headers.FindIndex(x => x.StartsWith("#042", StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Only a row with fewer fields than the header throws, so a row with more fields passes.
        /// </summary>
        public static void ThrowIfInvalid(string[] header, string[] values)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            if (header.Length > values.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(header), "Length of Header and Values must match.");
            }
        }


        /// <summary>
        /// Date and time are joined with one space and must fit dd.MM.yyyy HH:mm:ss exactly, with
        /// two-digit day, month, hour, minute and second. Any other form throws FormatException.
        /// </summary>
        public static DateTime GetDateTimeFromFinalValues(string dateString, string timeString)
        {
            var dateStringComposed = $"{dateString} {timeString}";
            return DateTime.ParseExact(
                dateStringComposed,
                "dd.MM.yyyy HH:mm:ss",
                CultureInfo.InvariantCulture);
        }
    }
}
