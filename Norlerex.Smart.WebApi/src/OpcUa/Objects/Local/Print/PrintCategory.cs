/*
 * Prints a file on Windows by asking the shell to run the "Print" verb associated with the file,
 * then waits for that process to end. PrintFile checks the platform. PrintProcess then validates
 * the path against the injected file system, starts the process through the injected process
 * wrapper and checks the outcome. Each failed step throws rather than returning a status. In the
 * OPC node tree the category sits under the "Local" category.
 */
using System;
using System.Diagnostics;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using Norlerex.Smart.WebApi.Infrastructure.Exceptions;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;
using Norlerex.Smart.WebApi.Infrastructure.OperatingSystem.Process;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Local.Print
{
    public class PrintCategory : IOpcCategory
    {
        private readonly RuntimeInformationTestable RuntimeInformation;
        private readonly IFileSystem FileSystem;
        private readonly IStaticProcess Process;

        public string Identifier => "Print";

        public string? ParentIdentifier => "Local";

        public string NameLanguageIdentifier => "Print";

        public int SortPriority => 1;

        public string? OptionalBadgeIconIdentifier => null;

        public string[] AdditionalSearchTokens => Array.Empty<string>();

        public PrintCategory(RuntimeInformationTestable runtimeInformation, IFileSystem fileSystem, IStaticProcess process)
        {
            Process = process;
            FileSystem = fileSystem;
            RuntimeInformation = runtimeInformation;
        }

        #region Methods

        public void PrintFile(string fullFileName)
        {
            // The platform check runs before any path check, so on Linux even an empty file name
            // raises InvalidOperationException rather than ArgumentException.
            if (!RuntimeInformation.IsOsPlatform(OSPlatform.Windows))
            {
                throw new InvalidOperationException($"The method 'PrintFile' is only supported on Windows operating systems.");
            }
            
            PrintProcess(fullFileName);
        }

        private void PrintProcess(string fullFileName)
        {
            CheckIfIsValidFileOrThrowException(fullFileName);

            // Verbs such as "Print" only work through the shell, which is why UseShellExecute is
            // set; the shell hands the file to whatever program is registered for its extension.
            var startInfo = new ProcessStartInfo(fullFileName)
            {
                Verb = "Print", 
                CreateNoWindow = true, 
                UseShellExecute = true, 
                WindowStyle = ProcessWindowStyle.Hidden
            };

            var process = Process.Start(startInfo);

            CheckIfProcessPerformsRightOrThrowException(process);
        }

        private void CheckIfIsValidFileOrThrowException(string fullFileName)
        {
            // Null and "" fail here, while whitespace-only names go on to the existence check.
            if (string.IsNullOrEmpty(fullFileName))
            {
                throw new System.ArgumentException($"File '{fullFileName}' can not be empty.",
                    nameof(fullFileName));
            }

            if (!FileSystem.File.Exists(fullFileName))
            {
                throw new System.IO.FileNotFoundException($"File '{fullFileName}' not found.", fullFileName);
            }
        }

        private static void CheckIfProcessPerformsRightOrThrowException(IProcess? process)
        {
            if (process == null) 
                throw new ProcessStartException("Print process could not be started.");

            // Blocks the caller for up to PrintProcessTimeout, which is 30000 ms (30 s), until the
            // print process exits.
            if (!process.WaitForExit(PrintProcessTimeout))
            {
                throw new TimeoutException(
                    $"Print process could not be finished in the given time ({PrintProcessTimeout} ms).");
            }
        }

        #endregion

        #region Constants
        private const int PrintProcessTimeout = 30000; // ms
        #endregion
    }
}
