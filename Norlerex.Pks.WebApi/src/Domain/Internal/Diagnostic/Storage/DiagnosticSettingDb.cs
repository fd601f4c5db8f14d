/*
 * Database form of the diagnostic settings. It adds a row id that is kept out of JSON output and a
 * method that copies the editable values over from a posted model.
 */
using Norlerex.Pks.Services.Hardware.Internal.Diagnostic.Model;
using Newtonsoft.Json;

namespace Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage;

public class DiagnosticSettingDb : DiagnosticSetting
{
    /// <summary>
    /// Excluded from Newtonsoft.Json serialization.
    /// </summary>
    [JsonIgnore] public int DiagnosticSettingId { get; set; }

    /// <summary>
    /// Copies each property listed here from the view model. The id, and any base property not
    /// listed, keep their current values.
    /// </summary>
    public void MapProperties(DiagnosticSetting viewModel)
    {
        ShouldEnableVendorDiagnosticInterface = viewModel.ShouldEnableVendorDiagnosticInterface;
        ShouldEnableVendorAccounts = viewModel.ShouldEnableVendorAccounts;
        DigitsDifferenceBetweenNotification = viewModel.DigitsDifferenceBetweenNotification;
        DigitsMaximumDifference = viewModel.DigitsMaximumDifference;
        DigitsMinimumDifference = viewModel.DigitsMinimumDifference;
        DigitsStandardDifference = viewModel.DigitsStandardDifference;
        LockToolAfterPartSensor = viewModel.LockToolAfterPartSensor;
        SetStartReleaseAfterStartTightening = viewModel.SetStartReleaseAfterStartTightening;
    }
}
