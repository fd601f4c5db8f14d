/*
 * Top-level latest final value: general cycle data plus the per-step results.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model
{
    public class LatestFinalValue
    {
        public LatestFinalValueGeneral General { get; set; }

        [ArrayDimensions(4)]
        public IEnumerable<LatestFinalValueStep> Steps { get; set; }

        /// <summary>
        /// Prints only General, not Steps; a null General throws NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            return this.General.ToString();
        }
    }
}
