/*
 * Static helpers for the key=value lines of program info replies. They take the value part of a
 * line, find the highest step number, build two-digit step labels and set a step struct field by
 * name through reflection.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.Functions.Common {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Class to define common used functions that have no need in being bound to a class
    /// </summary>
    public static class CommonFunctions {
        /// <summary>
        /// Returns the text between the first and second '=', so "head_dir=1" gives "1". A line
        /// without '=' throws IndexOutOfRangeException.
        /// </summary>
        public static string GetStringValue(string item) {
            return item.Split(new[] {'='})[1];
        }

        public static ushort GetProgramStepCount(IEnumerable<string> strings) {
            var count = 0;
            
            foreach (var item in strings) {
                // Matches lines that start with p, two digits and _block; "p07_block=3" yields 7.
                // The result is the highest such number, not the number of lines that matched, and
                // is 0 when no line matches.
                var match = Regex.Match(item, @"^p\d{2}_block");
                if(!match.Success) { continue; }
                
                var numberMatch = match.Value;
                numberMatch = numberMatch.Replace("p", string.Empty);
                numberMatch = numberMatch.Replace("_block", string.Empty);

                if(int.TryParse(numberMatch, NumberStyles.None, CultureInfo.InvariantCulture, out int numberValue)) {
                    count = Math.Max(count, numberValue);
                }
            }

            return (ushort)Math.Min(ushort.MaxValue, count);
        }

        public static string GetProgramNumberByIndex(int index) {
            // Always 2 characters in length (i.e.  05, 10)
            var value = "00" + ((index+1).ToString());
            return value.Substring((value.Length - 2));
        }

        public static void SetMemberValueByName(ref Structs.ProgramInfoEx.ProgramStepEx stepData, string name, object value) {
            System.Reflection.FieldInfo member = typeof(Structs.ProgramInfoEx.ProgramStepEx).GetField(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance); // if name doesn't exist i.e "not loaded" we get a Null
            // Unknown names and fields of type byte are skipped, so this helper never changes a
            // byte field.
            if ((member == null) || (member.FieldType == typeof(byte))) {
                return;
            }

            // ChangeType converts the value to the field's type, for example the double 3.0 to an
            // int field's 3.
            var changedValue = Convert.ChangeType(value, member.FieldType);
            // The struct is boxed into oStepData so that SetValue changes that boxed copy, which
            // is then unboxed back into stepData. Calling SetValue on stepData directly would
            // change only a temporary copy.
            object oStepData = stepData;
            member.SetValue(oStepData, changedValue);
            stepData = (Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx) oStepData;
        }
    }
}
