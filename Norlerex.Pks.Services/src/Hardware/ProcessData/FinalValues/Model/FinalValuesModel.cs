/*
 * Response shape for final values: a URI for all of them plus the individual records.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Pks.Services.Hardware.ProcessData.FinalValues.Model
{
    public sealed class FinalValuesModel
    {
        public Uri AllFinalValues { get; set; }

        public List<FinalValue> FinalValues { get; set; }
    }
}
