/*
 * Returns a temp-folder path named by a dash-free GUID plus the given extension, such as 32 hex
 * digits followed by .csv. No file is created.
 */
using System;
using System.IO;

namespace Norlerex.Core.Base.DataAccess.FileSystem;

/// <summary>
/// Helper for generating intelligent filenames.
/// </summary>
public static class FileNames
{
    public static string GetTempFile(string fileExtensionWithoutDot)
    {
        var tmpFileName = Guid.NewGuid().ToString().Replace("-", string.Empty) + "." + fileExtensionWithoutDot;
        return Path.Combine(Path.GetTempPath(), tmpFileName);
    }
}
