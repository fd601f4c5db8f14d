using System;
using System.Linq;
using Norlerex.ADSHttp.ASTCommon.XP.Structs.ActualData;
using Rest = Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model;

namespace Norlerex.ADSHttp.AST12.XP.Infrastructure.Mapper
{
    /// <summary>The REST latest final value as the PLC structure (at most 20 steps; the date in Unix seconds).</summary>
    public static class LatestFinalValuesMapper
    {
        public static LatestFinalValue CreateFromRestApi(Rest.LatestFinalValue value)
        {
            var result = new LatestFinalValue();
            result.General.CreationDate = (int)new DateTimeOffset(value.General.Date).ToUnixTimeSeconds();
            result.General.SequenceNumber = value.General.SequenceNumber;
            result.General.State = (LatestFinalValueProcessState)value.General.State;
            result.General.DurationMs = value.General.Duration;
            result.General.ErrorCode = value.General.ErrorCode;
            result.General.ErrorText = value.General.ErrorText;
            var steps = (value.Steps ?? Enumerable.Empty<Rest.LatestFinalValueStep>()).Take(result.Steps.Length).ToList();
            result.StepCount = (ushort)steps.Count;
            for (var i = 0; i < steps.Count; i++)
            {
                result.Steps[i].StepNumber = steps[i].StepNumber;
                result.Steps[i].State = (LatestFinalValueProcessState)steps[i].State;
                result.Steps[i].Torque.Unit = (LatestFinalValueUnit)steps[i].Torque.Unit;
                result.Steps[i].Torque.Value = steps[i].Torque.Value;
                result.Steps[i].Torque.Target = Range(steps[i].Torque.Target);
                result.Steps[i].Angle.Unit = steps[i].Angle.Unit;
                result.Steps[i].Angle.Value = steps[i].Angle.Value;
                result.Steps[i].Angle.Target = Range(steps[i].Angle.Target);
            }

            return result;
        }

        private static LatestFinalValuesTargetRange Range(Rest.LatestFinalValueTargetRange range) =>
            new LatestFinalValuesTargetRange { Target = range?.Target ?? 0, Lower = range?.Lower ?? 0, Upper = range?.Upper ?? 0 };
    }
}
