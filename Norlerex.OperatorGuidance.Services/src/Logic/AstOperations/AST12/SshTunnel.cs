using System.Collections.Concurrent;

namespace Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12
{
    /// <summary>
    /// The port through which an AST12 controller's REST interface is reached. No tunnel is
    /// opened: the controller's own REST port (ControllerPort) is used and remembered per address
    /// until Stop.
    /// </summary>
    public static class SshTunnel
    {
        private static readonly ConcurrentDictionary<string, int> Ports = new ConcurrentDictionary<string, int>();

        public static int ControllerPort { get; set; } = 8081;

        public static int GetOnePortFor(string ipAddress)
        {
            return Ports.GetOrAdd(ipAddress, _ => ControllerPort);
        }

        public static void Stop()
        {
            Ports.Clear();
        }
    }
}
