/*
 * Declares a sealed AdsServer type whose public constructor takes no arguments and sets nothing.
 */
using System.Net.Sockets;
using System.Runtime.Remoting;
using Norlerex.DCON.Server.Infrastructure;

namespace Norlerex.DCON.Server
{
    sealed class AdsServer
    {
        public AdsServer()
        {
        }
    }
}
