/*
 * Declares a disposable client contract for connecting with host and credentials, reporting
 * connection state, forwarding ports and disconnecting.
 */
using System;

namespace Norlerex.ADSHttp.AST12.XP.Infrastructure.Ssh
{
    public interface ISshClient : IDisposable
    {
        #region Properties

        TimeSpan ConnectionTimeOut { get; set; }

        bool IsConnected { get; }

        #endregion

        #region Methods

        void Connect(string host, string username, string password);

        void ForwardPortLocal(string boundHost, uint boundPort, string host, uint port);

        /// <summary>
        /// Unlike the overload above, this one takes no bound host, only the local port.
        /// </summary>
        void ForwardPortLocal(uint localBoundPort, string hostIp, uint hostPort);

        void Disconnect();

        #endregion
    }
}
