/*
 * Reads and writes the diagnostic settings through a static cache that every instance shares. The
 * first read loads one row, later reads return that same object, and a save replaces it with the
 * object that was saved.
 */
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage.Services;

public class DiagnosticSettingsServiceDb : IDiagnosticSettingsServiceDb
{
    private readonly IDataAccess DataAccess;
    /// <summary>
    /// Null means not loaded. If the query returns null, the cache stays null and the next call
    /// queries the database again.
    /// </summary>
    private static DiagnosticSettingDb Cache;

    public DiagnosticSettingsServiceDb(IDataAccess dataAccess)
    {
        DataAccess = dataAccess;
    }

    public DiagnosticSettingDb GetDiagnosticSetting()
    {
        if (Cache != null) return Cache;
        // Limit 1 has no ORDER BY, so it takes whichever row the database returns first.
        Cache = DataAccess.FirstOrDefault<DiagnosticSettingDb>("Select * from DiagnosticSettings Limit 1");
        return Cache;
    }

    public void SaveDiagnosticSetting(DiagnosticSettingDb setting)
    {
        // The statement has no WHERE clause, so these values are written to every row in the
        // table.
        DataAccess.Execute(
            "Update DiagnosticSettings SET ShouldEnableVendorDiagnosticInterface = @ShouldEnableVendorDiagnosticInterface, ShouldEnableVendorAccounts = @ShouldEnableVendorAccounts, DigitsDifferenceBetweenNotification = @DigitsDifferenceBetweenNotification, DigitsMaximumDifference = @DigitsMaximumDifference, DigitsMinimumDifference = @DigitsMinimumDifference, DigitsStandardDifference = @DigitsStandardDifference, LockToolAfterPartSensor = @LockToolAfterPartSensor, SetStartReleaseAfterStartTightening = @SetStartReleaseAfterStartTightening",
            new
            {
                setting.ShouldEnableVendorDiagnosticInterface,
                setting.ShouldEnableVendorAccounts,
                setting.DigitsDifferenceBetweenNotification,
                setting.DigitsMaximumDifference,
                setting.DigitsMinimumDifference,
                setting.DigitsStandardDifference,
                setting.LockToolAfterPartSensor,
                setting.SetStartReleaseAfterStartTightening
            });
        // The cache is replaced only after Execute returns. If the write throws, the previous
        // cached object remains.
        Cache = setting;
    }
}
