/*
 * Holds a link to all final values and the list of individual final-value entries returned by
 * FinalValuesService.GetFinalValues.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using System;
using System.Collections.Generic;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues.Model
{
    public sealed class FinalValuesModel
    {
        public Uri AllFinalValues { get; set; }

        [ArrayDimensions(7)] public List<FinalValue> FinalValues { get; set; }
    }
}
