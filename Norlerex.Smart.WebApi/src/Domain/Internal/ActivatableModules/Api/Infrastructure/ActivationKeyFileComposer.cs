/*
 * Builds the activation request file for a module. The licence serializer writes it to a temporary
 * file, whose bytes are read, Base64-encoded and returned under a timestamped download name. The
 * temporary file is then deleted.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.License.Core.Services.Licence;
using Norlerex.Smart.Services.Hardware.Internal.Activation.Model;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api.Infrastructure;

public class ActivationKeyFileComposer
{
    private readonly ILicenseOrderSerialisation LicenseOrderSerialisation;
    private readonly IDateTimeProvider DateTimeProvider;

    public ActivationKeyFileComposer(ILicenseOrderSerialisation licenseOrderSerialisation, IDateTimeProvider dateTimeProvider)
    {
        DateTimeProvider = dateTimeProvider;
        LicenseOrderSerialisation = licenseOrderSerialisation;
    }

    public virtual ActivationRequest ComposeActivationRequest(ActivatableModule module)
    {
        var fileName = PutTogetherDownloadFileName(module);

        // GetTempFileName creates an empty file on disk and returns its path; the serializer
        // writes into that file.
        var fileNameWithPath = Path.GetTempFileName();
        var fileContent = CreateFileContentForRequestKey(module, fileNameWithPath);
        DeleteTempFileIfPossible(fileNameWithPath);

        // Base64 lets the binary file content travel in the response as a string.
        return new ActivationRequest { RequestKey = new RequestKeyFile { FileName = fileName, FileContent = Convert.ToBase64String(fileContent) } };
    }

    /// <summary>
    /// Month and day are not zero-padded but the time is: order 42 on the 3rd of March at 09:05:07
    /// gives Request_42_---_&lt;year&gt;-3-3_090507.txt.
    /// </summary>
    private string PutTogetherDownloadFileName(ActivatableModule module) => $"Request_{module.OrderNumber}_---" + $"_{this.DateTimeProvider.CurrentDateTime.Year}-{this.DateTimeProvider.CurrentDateTime.Month}-{this.DateTimeProvider.CurrentDateTime.Day}_{this.DateTimeProvider.CurrentDateTime:HHmmss}.txt";

    private byte[] CreateFileContentForRequestKey(ActivatableModule module, string fileName)
    {
        LicenseOrderSerialisation.WriteRequestFile(module.AsLicenseObject(), fileName);

        return File.ReadAllBytes(fileName);
    }

    private static void DeleteTempFileIfPossible(string fileName)
    {
        try
        {
            // A failed delete is ignored and the request still returns the content.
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
