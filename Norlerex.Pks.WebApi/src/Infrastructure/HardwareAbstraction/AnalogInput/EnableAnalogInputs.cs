/*
 * Enables the analog inputs by writing the activation value from AnalogInputInterface to the
 * activation file, but only when that file exists. Any error is swallowed, so the caller
 * continues.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using System.Threading.Tasks;

namespace Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.AnalogInput
{
    public class EnableAnalogInputs
    {
        private readonly IFileSystem FileSystem;

        public EnableAnalogInputs(IFileSystem fileSystem)
        {
            this.FileSystem = fileSystem;
        }

        public async Task ActivateAnalogInputs()
        {
            try
            {
                // The existence check uses System.IO.File directly and not the injected file
                // system, so a test double does not control this check.
                if (File.Exists(AnalogInputInterface.AnalogActivationPathFile))
                    await FileSystem.File.WriteAllTextAsync(AnalogInputInterface.AnalogActivationPathFile, AnalogInputInterface.AnalogActivationValue);
            }
            catch (Exception)
            {
                //SAVE TO IGNORE
            }
        }
    }
}
