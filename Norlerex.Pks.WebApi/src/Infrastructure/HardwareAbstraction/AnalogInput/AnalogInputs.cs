/*
 * Reads one integer from the file behind an analog input channel. It returns 0 on Windows outside
 * unit tests, when any exception occurs inside the read, or when the text does not parse. The
 * channel maps to a path constant in AnalogInputInterface. The file is opened through the injected
 * file system, so tests can substitute it.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput
{
    public class AnalogInputs : IAnalogInputs
    {
        private const int AnalogReadTryCount = 20;

        private readonly IFileSystem FileSystem;

        public AnalogInputs(IFileSystem filesystem)
        {
            this.FileSystem = filesystem;
        }

        public async Task<int> ReadAnalogInput(AnalogInputChannels input, bool isUnitTest)
        {
            // The isUnitTest flag lets tests run the read path on Windows against a substitute
            // file system.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && !isUnitTest) return 0;

            string analogInputPathFile = GetAnalogInputFile(input);

            try
            {
                await using Stream analogInputFileStream = FileSystem.File.OpenRead(analogInputPathFile);
                using var streamReader = new StreamReader(analogInputFileStream);


                // workaround for very strange behaviour of analog input. Sometimes reads an empty string in first method call.
                string analogValue = await streamReader.ReadLineAsync();
                // Retries stop as soon as a non-empty line is read. After 20 empty retries, the
                // empty text falls through to parsing and gives 0.
                for (var i = 0; i < AnalogReadTryCount && string.IsNullOrEmpty(analogValue); i++)
                {
                    await Task.Delay(1);
                    streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                    analogValue = await streamReader.ReadLineAsync();
                }

                // TryParse leaves result at 0 for text it cannot parse, so a failed read and a
                // real reading of 0 look the same to callers.
                int.TryParse(analogValue, out int result);
                return result;
            }
            catch
            {
                return 0;
            }
        }

        private static string GetAnalogInputFile(AnalogInputChannels input)
        {
            // An unmapped channel throws NotSupportedException. Because this lookup runs before
            // the try block, the exception reaches the caller instead of becoming 0.
            return input switch
            {
                AnalogInputChannels.AnalogIn0_XValue => AnalogInputInterface.AnalogInputIn0,
                AnalogInputChannels.AnalogIn1_YValue => AnalogInputInterface.AnalogInputIn1,
                AnalogInputChannels.AnalogIn2_ZValue => AnalogInputInterface.AnalogInputIn2,
                AnalogInputChannels.AnalogIn3_Temperature => AnalogInputInterface.AnalogInputIn3,
                AnalogInputChannels.AnalogIn4 => AnalogInputInterface.AnalogInputIn4,
                AnalogInputChannels.AnalogIn5 => AnalogInputInterface.AnalogInputIn5,
                AnalogInputChannels.AnalogIn6 => AnalogInputInterface.AnalogInputIn6,
                _ => throw new NotSupportedException()
            };
        }
    }
}
