/*
 * Builds the shutoff file for a module the same way the activation request file is built. The
 * serializer writes it into a temporary file, whose bytes are read, Base64-encoded and returned
 * under a timestamped name. The file is then deleted.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.License.Core.Services.Licence;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.Services.Hardware.Internal.DeActivation.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;

public class ShutoffKeyFileComposer
{
    private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;
    private readonly IDateTimeProvider DateTimeProvider;

    public ShutoffKeyFileComposer(ILicenseOrderSerialisation licenseOrderSerialisation, IDateTimeProvider dateTimeProvider)
    {
        DateTimeProvider = dateTimeProvider;
        LicenseOrderSerialisation = licenseOrderSerialisation;
    }

    /// <summary>
    /// Built from the module as it stands; ActivationController sets ShutDownKey from
    /// PreviousShutDownKey before calling this.
    /// </summary>
    public virtual ReleaseKeyFile ComposeShutOffRequest(ActivatableModule module)
    {
        var fileName = PutTogetherDownloadFileName(module);

        var fileNameWithPath = Path.GetTempFileName();
        var fileContent = CreateFileContentForShutOffKey(module, fileNameWithPath);
        DeleteTempFileIfPossible(fileNameWithPath);

        return new ReleaseKeyFile
        {
            FileName = fileName,
            FileContent = Convert.ToBase64String(fileContent),
        };
    }

    /// <summary>
    /// Same pattern with a Shutoff_ prefix: order 42 at 17:30:00 on the 11th of November gives
    /// Shutoff_42_---_&lt;year&gt;-11-11_173000.txt.
    /// </summary>
    private string PutTogetherDownloadFileName(ActivatableModule module) => $"Shutoff_{module.OrderNumber}_---" + $"_{this.DateTimeProvider.CurrentDateTime.Year}-{this.DateTimeProvider.CurrentDateTime.Month}-{this.DateTimeProvider.CurrentDateTime.Day}_{this.DateTimeProvider.CurrentDateTime:HHmmss}.txt";

    private byte[] CreateFileContentForShutOffKey(ActivatableModule module, string fileName)
    {
        LicenseOrderSerialisation.WriteShutoffFile(module.AsLicenseObject(), fileName);

        return File.ReadAllBytes(fileName);
    }

    private static void DeleteTempFileIfPossible(string fileName)
    {
        try
        {
            // Delete errors are swallowed, since the composed content is already in memory.
            File.Delete(fileName);
        }
#pragma warning disable CA1031
        catch
        {
            // Intentionally catching all exceptions to be independent of internal implementations
        }
#pragma warning restore CA1031
    }
}
