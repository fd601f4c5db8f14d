/*
 * At startup, sets the Linux kernel setting tcp_retries2 to 5 by writing to its file under /proc.
 * This setting limits how often an unacknowledged TCP segment is retransmitted before the
 * connection is dropped. The write happens only when the file exists, and any exception is
 * ignored.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Steps
{
    public class SetTcpRetriesFileToSpecificValue : IAsyncStartupStep
    {
        private const string FilePath = "/proc/sys/net/ipv4/tcp_retries2";
        private const string TcpRetransmissionValue = "5";

        public int StepNumber { get { return 450; } }

        public IApplicationBuilder AppBuilder { get; set; }

        public async Task Execute()
        {
            try
            {
                await SaveExecute();
            }
            catch
            {
            }
        }

        private async Task SaveExecute()
        {
            if (File.Exists(FilePath))
            {
                // File.Create truncates the file, so it holds only the new value followed by a
                // newline.
                await using var fileStream = File.Create(FilePath);
                using var writer = new StreamWriter(fileStream);
                await writer.WriteLineAsync(TcpRetransmissionValue);
            }
        }
    }
}
