using System;
using System.Security;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;
using WebSocketSharp;
using Logger = Norlerex.DCON.Server.Logger;

namespace Norlerex.ADSHttp.ASTCommon.XP.Infrastructure
{
    /// <summary>
    /// The websocket adapter is avaliable to connect and read websocket messages
    /// </summary>
    public class WebSocketAdapter : IWebSocket, IDisposable
    {
        private readonly string User;
        private readonly SecureString Password;

        private WebSocket WebSocket;
        
        /// <summary>
        /// Is the class get disposed
        /// </summary>
        private bool IsDisposed;

        /// <summary>
        /// Instanciate a new websocket object.
        /// </summary>
        public WebSocketAdapter(string user, SecureString password)
        {
            User = user;
            Password = password;
        }

        /// <summary>
        /// event if a new data is received.
        /// </summary>
        public event EventHandler<string> OnNewMessage;

        /// <summary>
        /// Log into the socket.
        /// </summary>
        /// <param name="address">The device address (without the port!).</param>
        /// <param name="path">The socket targeted path.</param>
        public void ConnectToEvent(string address, string path)
        {
            // The address must not contain a scheme. A port, if any, must be part of address.
            var wsAdress = $"ws://{address}/{path}";

            WebSocket = new WebSocket(wsAdress);
            WebSocket.OnMessage += (sender, args) =>
            {
                // Handlers run on the websocket-sharp receive thread, not on the caller's thread.
                OnNewMessage?.Invoke(this, args.Data);
            };

            WebSocket.OnError += (sender, args) =>
            {
                // Errors are logged at extended-debug level only. Nothing is raised to the caller.
                Logger.LogExtendedDebug($"[WS] {args.Message}, {args.Exception}");
            };

            // Credentials are sent only when both a user and a non-empty password exist. Password
            // must not be null here.
            if (!string.IsNullOrEmpty(User) && Password.Length > 0)
            {
                // The true argument enables pre-authentication, so the credentials are sent with
                // the first handshake.
                WebSocket.SetCredentials(User, Identity.Plain(Password), true);
            }

            // Connect is a blocking call. Calling ConnectToEvent again creates a new socket
            // without closing the earlier one.
            WebSocket.Connect();
        }

        /// <summary>
        /// Disconnect from socket (graceful).
        /// </summary>
        public void Disconnect()
        {
            // Does nothing if ConnectToEvent was never called.
            WebSocket?.Close(CloseStatusCode.Normal);
        }

        /// <summary>
        /// Remove all subscriptions from <see cref="OnNewMessage"/>.
        /// </summary>
        public void ResetNewMessageSubscriptions()
        {
            OnNewMessage = null;
        }

        /// <summary>
        /// Default destructor for the class.
        /// </summary>
        ~WebSocketAdapter()
        {
            Dispose(false);
        }

        #region Dispose

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool shouldDispose)
        {
            // The finalizer path releases nothing, because the socket is a managed object.
            // Repeated Dispose calls do nothing.
            if (!shouldDispose || IsDisposed)
                return;

            ((IDisposable)WebSocket)?.Dispose();
            IsDisposed = true;
        }

        #endregion
    }
}
