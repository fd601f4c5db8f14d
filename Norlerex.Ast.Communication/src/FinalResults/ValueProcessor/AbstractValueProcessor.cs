/*
 * Base for turning the lines of a final-result CSV into FinalResult objects. Subclasses supply the
 * row conversion, the hardware type and the unit lookup. The shared helpers first read step
 * identifiers from the header line. CreateNewFinalResult then clones that step template into a
 * fresh result for each data row.
 */
using Norlerex.Ast.Communication.FinalResults.Model;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Norlerex.Ast.Communication.FinalResults.ValueProcessor
{
    public abstract class AbstractValueProcessor
    {
        /// <summary>
        /// Subclasses implement the row-by-row conversion of a whole file.
        /// </summary>
        public abstract List<FinalResult> Convert(List<string> lines);
        public abstract HardwareType GetHardwareType();
        /// <summary>
        /// Maps the unit text from a row to a torque unit description. Unit spellings differ by
        /// hardware type.
        /// </summary>
        public abstract UnitDescription GetUnitDescriptionForUnitString(string momentUnit);
        /// <summary>
        /// Subclasses return true for a file that is empty or holds an HTML page,
        /// and Convert then returns no results.
        /// </summary>
        public virtual bool IsInvalidFinalResultFiles(IList<string> lines) => true;

        /// <summary>
        /// Only SequenceNr is copied, and each copy gets its own empty Values list. If one step
        /// template were shared, the values of every row would pile up in the same steps.
        /// </summary>
        protected static FinalResult CreateNewFinalResult(List<FinalResultStep> steps)
        {
            List<FinalResultStep> newSteps = new List<FinalResultStep>();
            foreach (var step in steps)
            {
                newSteps.Add(new FinalResultStep() { SequenceNr = step.SequenceNr });
            }

            var finalResult = new FinalResult();
            finalResult.SetSteps(newSteps);
            return finalResult;

        }

        protected static List<FinalResultStep> ParseSteps(string[] headers)
        {
            List<FinalResultStep> resultSteps = new List<FinalResultStep>();
            // Step columns are recognised by the prefixes #006_, #015_, #024_ and #033_. Each is
            // followed by a label whose trailing text carries the step number.
            var regex = new Regex(@"#006_\w*\d*|#015_\w*\d*|#024_\w*\d*|#033_\w*\d*");

            // The first five columns are the date, time, program, status and duration columns at
            // indices 0 to 4 used by ValueProcessorAst.
            MatchCollection matches = regex.Matches(String.Join(String.Empty, headers.Skip(5))); //Skip 5 because the 5 first Headers are ignore in the App
            foreach (Match match in matches)
            {
                // For a token like #006_Step1 the sequence number is 1. A token with nothing after
                // its letters yields NIO.
                resultSteps.Add(new FinalResultStep() { SequenceNr = GetSequenceNumberOrNioForStep(match.Value) });
            }

            // After correction, the step values that ValueProcessorUtilities maps to columns are
            // 1, 2, 3 and NIO. Any other value has no matching column.
            CorrectStepNumbersIfNeeded(resultSteps);

            return resultSteps;
        }

        private static void CorrectStepNumbersIfNeeded(List<FinalResultStep> resultSteps)
        {
            //If there is a 4 but no 1, the step numbers are shifted by one
            if (resultSteps.Any(x => x.SequenceNr == "1")
                || resultSteps.All(x => x.SequenceNr != "4"))
            {
                // An empty list also returns here, because All is true when there are no elements.
                return;
            }

            // For example, steps 2, 3, 4 and NIO become 1, 2, 3 and NIO. Non-numeric values such
            // as NIO fail TryParse and stay as they are.
            foreach (var step in resultSteps)
            {
                if (Int32.TryParse(step.SequenceNr, NumberStyles.Integer, CultureInfo.InvariantCulture, out var stepAsNumber))
                {
                    step.SequenceNr = (stepAsNumber - 1).ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        protected static string GetSequenceNumberOrNioForStep(string item)
        {
            // The match covers the '#', the digits, the underscore and the letters. Because
            // ParseSteps only passes tokens that start this way, the match begins at index 0.
            var regx = new Regex(@"#\d*_[a-zA-Z]*");
            var match = regx.Match(item);

            // Everything after the matched prefix is the step number. If nothing matched,
            // match.Value is empty and the whole item is returned.
            var substr = item.Substring(match.Value.Length, item.Length - match.Value.Length);
            if (string.IsNullOrEmpty(substr))
            {
                return "NIO";
            }

            return substr;
        }
    }
}
