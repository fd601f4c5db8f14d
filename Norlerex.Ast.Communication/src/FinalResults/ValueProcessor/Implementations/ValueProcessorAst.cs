/*
 * Parses AST CSV final-result files that share one column layout. The header line gives the step
 * template through ParseSteps. Each data row then becomes one FinalResult with its date, status,
 * duration and program, plus an angle value and a torque value per step. Subclasses only supply
 * the HTML check, the hardware type and the unit lookup. A row that fails anywhere is dropped, and
 * the other rows are still returned.
 */
using Norlerex.Ast.Communication.FinalResults.Model;
using Norlerex.Core.Internationalisation.Units.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using Norlerex.Core.Base.Utilitites.Extensions;

namespace Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations
{
    public abstract class ValueProcessorAst : AbstractValueProcessor
    {
        private readonly string EnglishCultureString = "en-US";

        /// <summary>
        /// These fixed positions are the first five columns, which ParseSteps skips when looking
        /// for step headers.
        /// </summary>
        protected readonly int ExecutedAtTimeColumnIndex = 1;
        protected readonly int ProgramNameColumnIndex = 2;
        protected readonly int ProcessStatusColumnIndex = 3;
        protected readonly int DurationColumnIndex = 4;
        protected readonly int ExecutedAtDateColumnIndex = 0;

        /// <summary>
        /// Returns an empty list when the file has a header but no data rows, or when
        /// IsInvalidFinalResultFiles reports an HTML page.
        /// </summary>
        public override List<FinalResult> Convert(List<string> lines)
        {
            var finalResults = new List<FinalResult>();
            // A list with no lines or only a header line is handled here, before
            // IsInvalidFinalResultFiles is consulted.
            if (lines.Count <= 1)
            {
                return finalResults;
            }

            var headersLine = lines[0];
            if (IsInvalidFinalResultFiles(lines))
            {
                return finalResults;
            }

            // Header and rows are split on every comma, so field k of a row lines up with header
            // k.
            var headers = headersLine.Split(',');

            var finalResultSteps = ParseSteps(headers);

            //First line is header
            for (var i = 1; i < lines.Count; i++)
            {
                try
                {
                    // Each row gets its own copy of the step template, so values from different
                    // rows never mix.
                    var finalResult = CreateNewFinalResult(finalResultSteps);

                    var values = lines[i].Split(',');
                    // The date, duration and status fields are read before the length check. A
                    // malformed date or duration throws here and drops the row.
                    SetFinalResultHeader(values, finalResult);

                    // A row with fewer fields than the header throws and is dropped. Extra fields
                    // are allowed.
                    ValueProcessorUtilities.ThrowIfInvalid(headers, values);

                    foreach (var resultStep in finalResult.Steps)
                    {
                        // Column positions are looked up by header prefix for each step. A step
                        // with no mapped column gives -1, so indexing values throws and the whole
                        // row is dropped.
                        var angleIndex = ValueProcessorUtilities.GetAngleIndexFrom(resultStep.SequenceNr, new List<string>(headers));
                        var torqueIndex = ValueProcessorUtilities.GetTorqueIndexFrom(resultStep.SequenceNr, new List<string>(headers));
                        var momentUnitIndex = ValueProcessorUtilities.GetMomentUnitIndex(new List<string>(headers));

                        var angleValue = values[angleIndex];
                        var torqueValue = values[torqueIndex];
                        var momentUnit = values[momentUnitIndex];

                        // The number is read with en-US rules, using '.' as the decimal mark. It
                        // is then wrapped with the row's unit so that ValueInBaseUnit can convert
                        // it; an unknown unit text falls back to the base format.
                        var torque = new Torque(decimal.Parse(torqueValue, CultureInfo.GetCultureInfo(this.EnglishCultureString)), this.GetUnitDescriptionForUnitString(momentUnit));

                        // Each step gets two values: the raw angle, then the torque in the base
                        // unit, each described by its header name.
                        resultStep.Values.Add(new FinalResultValue() { Description = headers[angleIndex], PhysicalValue = decimal.Parse(angleValue, CultureInfo.GetCultureInfo(this.EnglishCultureString)) });
                        resultStep.Values.Add(new FinalResultValue() { Description = headers[torqueIndex], PhysicalValue = torque.ValueInBaseUnit });
                    }

                    // This is reached only when every step of the row parsed. Any exception above
                    // is swallowed by the catch, and the loop moves on to the next line.
                    finalResults.Add(finalResult);
                }
                catch (Exception _)
                {
                }
            }

            return finalResults;
        }

        private void SetFinalResultHeader(string[] values, FinalResult finalResult)
        {
            // Columns 0 and 1 must match dd.MM.yyyy and HH:mm:ss exactly, or ParseExact throws.
            finalResult.CreatedAt = ValueProcessorUtilities.GetDateTimeFromFinalValues(values[this.ExecutedAtDateColumnIndex], values[this.ExecutedAtTimeColumnIndex]);

            var processStatus = values[this.ProcessStatusColumnIndex];
            // Only status "0" counts as Io; any other value, including an empty string, counts as
            // Nio.
            finalResult.ProcessStatus = processStatus.IsTheSameIgnoreCase("0") ? ProcessStatus.Io : ProcessStatus.Nio;

            // The subclass decides the type, so results carry AST11 or AST40 depending on which
            // processor made them.
            finalResult.HardwareType = this.GetHardwareType();
            // For example, a duration field of 1.25 is stored as 1250.
            finalResult.Duration = decimal.Parse(values[this.DurationColumnIndex], CultureInfo.GetCultureInfo(this.EnglishCultureString)) * 1000;
            finalResult.ProgramName = values[this.ProgramNameColumnIndex];
        }
    }
}
