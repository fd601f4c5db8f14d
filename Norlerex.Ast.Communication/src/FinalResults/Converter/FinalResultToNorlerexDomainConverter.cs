/*
 * Converts final screwdriving results from the device model into the domain FinalResult type, one
 * output per input in the same order. ConvertToNorlerexDomain fills in the program, state and
 * start time, then AddPhysicalValues sets torque, angle and duration. GetAngleValueFromStep and
 * GetTorqueValueFromStep read these values from each step's value list, choosing a description
 * marker by the step's SequenceNr. An Io result takes the last non-zero value from the numbered
 * steps, while a Nio result takes the value from the step numbered "NIO". The class keeps no state
 * between calls.
 */
using Norlerex.Ast.Communication.FinalResults.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ast.Communication.FinalResults.Converter
{
    public class FinalResultToNorlerexDomainConverter
    {
        /// <summary>
        /// Builds a new list and leaves the input unchanged; an empty input gives an empty list.
        /// CurveFile is always left null here.
        /// </summary>
        public List<Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResult> ConvertToNorlerexDomain(List<Model.FinalResult> finalresultsFromAst)
        {
            var returnValues = new List<Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResult>();
            foreach (var finalResult in finalresultsFromAst)
            {
                // ProgramName also supplies the number: "7" gives the name "Program 7" and the
                // number 7. Convert.ToInt32 throws FormatException for a non-numeric name such as
                // "A1", which aborts the whole conversion. Any status other than Io becomes domain
                // Nio.
                var domainModel = new Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResult
                {
                    CurveFile = null,
                    ExecutedProgram = new Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResultExecutedProgram
                    {
                        ProgramName = $"Program {finalResult.ProgramName}",
                        ProgramNumber = Convert.ToInt32(finalResult.ProgramName)
                    },
                    ProcessState = finalResult.ProcessStatus == ProcessStatus.Io
                        ? Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResultProcessState.Io
                        : Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResultProcessState.Nio,
                    StartedExecutingAt = finalResult.CreatedAt
                };
                // Runs after the initializer because it assigns Torque, Angle and ProcessTime on
                // the object built above.
                AddPhysicalValues(domainModel, finalResult);
                returnValues.Add(domainModel);
            }
            return returnValues;
        }

        private static void AddPhysicalValues(Domain.Models.Topics.ProcessMessages.ScrewdrivingResults.FinalResult domainModel, Model.FinalResult finalResult)
        {
            // One pair per step, keyed by SequenceNr. A step with an unknown number or no matching
            // description gets zero.
            var values = finalResult.Steps.Select(x => new KeyValuePair<string, decimal>(x.SequenceNr, GetAngleValueFromStep(x))).ToList();
            var torqueValues = finalResult.Steps.Select(x =>
                new KeyValuePair<string, decimal>(x.SequenceNr, GetTorqueValueFromStep(x))).ToList();

            decimal angle, torque;
            // Io example: steps "1", "2" and "3" with angle values 10, 25 and 0 give an angle of
            // 25, the last non-zero value among the non-"NIO" steps. If all of them are zero, the
            // result is zero.
            if (finalResult.ProcessStatus == ProcessStatus.Io)
            {
                angle = values.Any(x => x.Key != "NIO" && x.Value != decimal.Zero)
                    ? values.Last(x => x.Key != "NIO" && x.Value != decimal.Zero).Value
                    : decimal.Zero;

                torque = torqueValues.Any(x => x.Key != "NIO" && x.Value != decimal.Zero)
                    ? torqueValues.Last(x => x.Key != "NIO" && x.Value != decimal.Zero).Value
                    : decimal.Zero;
            }
            else
            {
                // A Nio result needs a step whose SequenceNr is "NIO", and First throws
                // InvalidOperationException when there is none. If there are several such steps,
                // the first one wins and its value is used even when it is zero.
                angle = values.First(x => x.Key == "NIO").Value;
                torque = torqueValues.First(x => x.Key == "NIO").Value;
            }

            domainModel.Torque = torque;
            domainModel.Angle = angle;
            domainModel.ProcessTime = finalResult.Duration;
        }

        private static decimal GetAngleValueFromStep(FinalResultStep step)
        {
            // Each sequence number has its own description marker. Checking with Any before First
            // turns a missing marker into zero instead of an exception. Contains compares
            // ordinally and case-sensitively, and the first matching value wins.
            switch (step.SequenceNr)
            {
                case "1":
                    if (!step.Values.Any(x => x.Description.Contains("#014"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#014")).PhysicalValue;
                case "2":
                    if (!step.Values.Any(x => x.Description.Contains("#023"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#023")).PhysicalValue;
                case "3":
                    if (!step.Values.Any(x => x.Description.Contains("#032"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#032")).PhysicalValue;
                case "NIO":
                    if (!step.Values.Any(x => x.Description.Contains("#041"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#041")).PhysicalValue;
                default:
                    return decimal.Zero;
            }
        }
        private static decimal GetTorqueValueFromStep(FinalResultStep step)
        {
            // Follows the same pattern as GetAngleValueFromStep, with a different marker for each
            // sequence number.
            switch (step.SequenceNr)
            {
                case "1":
                    if (!step.Values.Any(x => x.Description.Contains("#010"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#010")).PhysicalValue;
                case "2":
                    if (!step.Values.Any(x => x.Description.Contains("#019"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#019")).PhysicalValue;
                case "3":
                    if (!step.Values.Any(x => x.Description.Contains("#028"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#028")).PhysicalValue;
                case "NIO":
                    if (!step.Values.Any(x => x.Description.Contains("#037"))) return decimal.Zero;
                    return step.Values.First(x => x.Description.Contains("#037")).PhysicalValue;
                default:
                    return decimal.Zero;
            }
        }
    }
}
