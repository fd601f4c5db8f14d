/*
 * Turns a LatestFinalValue from the gateway into a form with fixed properties. The general part is
 * copied by reference, and the first four steps of the step sequence are spread over Step1, Step2,
 * Step3 and StepNok by position.
 */
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject.Model;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData.LatestFinalValueObject;

public class LatestFinalValueSmart
{
    public LatestFinalValueGeneral General { get; set; }
    public LatestFinalValueSteps Steps { get; set; }

    public void Map(LatestFinalValue latestFinalValue)
    {
        General = latestFinalValue.General;
        // A new LatestFinalValueSteps is created on every Map call, so steps from an earlier call
        // never remain. When the source has no steps, Steps is still an empty object rather than
        // null.
        Steps = new LatestFinalValueSteps();
        MapSteps(latestFinalValue);
    }

    private void MapSteps(LatestFinalValue latestFinalValue)
    {
        if (latestFinalValue.Steps == null) return;
        
        // The slots are filled by position only. With two source steps, Step1 and Step2 are set
        // and Step3 and StepNok stay null. A fifth or later step is dropped, and StepNok is always
        // the fourth element.
        if (latestFinalValue.Steps.Any())
        {
            Steps.Step1 = latestFinalValue.Steps.ElementAt(0);
        }
        if (latestFinalValue.Steps.Count() > 1)
        {
            Steps.Step2 = latestFinalValue.Steps.ElementAt(1);
        }        
        if (latestFinalValue.Steps.Count() > 2)
        {
            Steps.Step3 = latestFinalValue.Steps.ElementAt(2);
        }        
        if (latestFinalValue.Steps.Count() > 3)
        {
            Steps.StepNok = latestFinalValue.Steps.ElementAt(3);
        }
    }


}

public class LatestFinalValueSteps
{
    public LatestFinalValueStep Step1 { get; set; }
    public LatestFinalValueStep Step2 { get; set; }
    public LatestFinalValueStep Step3 { get; set; }
    public LatestFinalValueStep StepNok { get; set; }
}
