/*
 * Holds one parsed final-result row: creation time, program name, process status, duration,
 * hardware type, origin and its steps. The steps list is created empty and only ever grows through
 * SetSteps.
 */
using Norlerex.Ast.Communication.HardwareDetection;
using System;
using System.Collections.Generic;

namespace Norlerex.Ast.Communication.FinalResults.Model
{
    /// <summary>
    /// Ast single result from the source {Hardware}/Final-Results-Curves
    /// </summary>
    public class FinalResult
    {
        public FinalResult()
        {
            // Steps is created here because SetSteps appends to it. The private setter keeps
            // callers from replacing the list.
            this.Steps = new List<FinalResultStep>();
        }

        /// <summary>
        /// Gets or sets the time of creation
        /// </summary>
        public DateTime CreatedAt { get; set; }

        public string ProgramName { get; set; }
        public ProcessStatus ProcessStatus { get; set; }
        /// <summary>
        /// ValueProcessorAst fills this with the file's duration column multiplied by 1000.
        /// </summary>
        public decimal Duration { get; set; }
        public HardwareType HardwareType { get; set; }
        public string Origin { get; set; }

        public IList<FinalResultStep> Steps { get; private set; }

        /// <summary>
        /// Appends rather than replaces, so a second call adds the same steps again.
        /// </summary>
        public void SetSteps(IList<FinalResultStep> steps)
        {
            foreach (var finalResultStep in steps)
            {
                this.Steps.Add(finalResultStep);
            }
        }

        public override string ToString()
        {
            // The format separates day, month and year with colons, not dots.
            return $"CreatedAt: {this.CreatedAt:dd:MM:yyyy HH:mm:ss}, ProgramName: {this.ProgramName}, ProcessStatus: {this.ProcessStatus}, Steps: {this.Steps.Count}";
        }
    }
}
