/*
 * Contract for a connection to an address and path that reports incoming strings through
 * OnNewMessage.
 */
using System;

namespace Norlerex.ADSHttp.ASTCommon.XP.Infrastructure
{
    public interface IWebSocket
    {
        event EventHandler<string> OnNewMessage;
        void ConnectToEvent(string address, string path);
        void Disconnect();
        void ResetNewMessageSubscriptions();
    }
}
