/*
 * Process states for the state event hub, covering start, part and position handling, processing,
 * PLC program selection, toolbox, barcode, fieldbus, licence and error.
 */
namespace Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position
{
    /// <summary>
    /// Values are implicit from zero, so inserting or reordering members shifts their numbers.
    /// </summary>
    public enum ProcessState
    {
        Start,
        StartWaitPartReleaseIsRemoved,
        PositionDetection,
        WaitForPart,
        InPosition,
        Processing,
        ProcessingResult,
        NextStep,
        WaitForPlcProgramSelection,
        WaitForPlcProgramSelectionRemoved,
        UnlockPartIfNecessary,
        WaitForToolBox,
        ScanBarCode,
        Fieldbus,
        NoLicence,
        Error,
    }
}
