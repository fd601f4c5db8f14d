/*
 * Maps the vendor diagnostic interface flag onto the SSH daemon. On non-Windows hosts it starts or
 * stops sshd through systemctl, and on Windows it does nothing.
 */
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Storage;
using System.Runtime.InteropServices;

namespace Norlerex.Pks.WebApi.Domain.Internal.Diagnostic.Api;

public class ApplyDiagnosticSetting
{
    private readonly ShellHelper ShellHelper;

    public ApplyDiagnosticSetting(ShellHelper shellHelper)
    {
        ShellHelper = shellHelper;
    }

    public void Apply(DiagnosticSettingDb database)
    {
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
        }
        else
        {
            var command = "";
            if (!database.ShouldEnableVendorDiagnosticInterface)
                command = "systemctl stop sshd";
            else
                command += "systemctl start sshd";

            // The command is started without waiting for it to exit, so Apply returns before sshd
            // has changed state.
            ShellHelper.BashCommandWithoutWaitingForExit(command);
        }
    }
}
