/*
 * Keeps a list of connected WebSocket clients and pushes text frames to them. Register and Remove
 * change the list, and the two broadcast methods prune closed sockets and send to the rest. A
 * single-count semaphore guards every access, so list changes and entire broadcasts, including
 * their awaited sends, never overlap.
 */
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using Norlerex.Smart.WebApi.EventHub.WebSockets.WebSocketAbstraction;

namespace Norlerex.Smart.WebApi.EventHub.WebSockets
{
	public class WebSocketHub : IWebSocketHub, IDisposable
	{
        /// <summary>
        /// Count 1 makes this a mutual-exclusion lock. It is held across each awaited send, so a
        /// Register call waits until a running broadcast has reached every socket.
        /// </summary>
        private readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1);
        public JsonSerializerOptions JsonSerializerOptions { get; }
        /// <summary>
        /// Replaced by a filtered copy on every broadcast. Reads and writes therefore happen only
        /// while the semaphore is held.
        /// </summary>
        private IList<IWebSocket> Sockets;
        private bool Disposed = false;

        public WebSocketHub()
        {
            Sockets = new List<IWebSocket>();

            // Null properties are left out of the JSON, and so are get-only ones. MessageType and
            // Content have setters, so both are written. The converter added below turns enums
            // into their names instead of numbers.
            JsonSerializerOptions = new JsonSerializerOptions
            {
                IgnoreNullValues = true,
                IgnoreReadOnlyProperties = true,
                PropertyNameCaseInsensitive = true
            };

            JsonSerializerOptions.Converters.Add(new JsonStringEnumConverter());
        }

        public void Register(IWebSocket socket)
        {
            Semaphore.Wait();

            try
            {
                Sockets.Add(socket);
            }
            finally
            {
                Semaphore.Release();
            }
        }

        public void Remove(IWebSocket socket)
        {
            Semaphore.Wait();

            try
            {
                Sockets.Remove(socket);
            }
            finally 
            {
                Semaphore.Release();
            }
        }

        public async Task Broadcast(object payload)
        {
            Semaphore.Wait();
           
            try
            {
                var payloadString = JsonSerializer.Serialize(payload, JsonSerializerOptions);
                var bytes = Encoding.UTF8.GetBytes(payloadString);
                var arraySegment = new ArraySegment<byte>(bytes);
                // Only sockets whose State is exactly Closed are dropped. Any other state, such as
                // Open or CloseReceived, stays in the list and is sent to.
                var openSockets = Sockets.Where(x => x.State != WebSocketState.Closed).ToList();

                Sockets = openSockets;
                
                // The same byte segment is reused for every socket. An exception from one socket
                // is ignored so that the loop continues with the rest.
                foreach (var socket in openSockets)
                {
                    try
                    {
                        await socket.SendAsync(arraySegment, WebSocketMessageType.Text, endOfMessage: true, CancellationToken.None);
                    }
                    catch(Exception)
                    {
                        //Do Nothing
                    }
                }
            }
            finally
            { 
                Semaphore.Release();
            }
        }

        /// <summary>
        /// Works like Broadcast but takes text that has already been serialized. It sends the
        /// text's UTF-8 bytes as is, with no JSON options applied.
        /// </summary>
        public async Task BroadcastWithoutSerialize(string payloadString)
        {
            Semaphore.Wait();
           
            try
            {
                var bytes = Encoding.UTF8.GetBytes(payloadString);
                var arraySegment = new ArraySegment<byte>(bytes);
                var openSockets = Sockets.Where(x => x.State != WebSocketState.Closed).ToList();

                Sockets = openSockets;
                
                foreach (var socket in openSockets)
                {
                    try
                    {
                        await socket.SendAsync(arraySegment, WebSocketMessageType.Text, endOfMessage: true, CancellationToken.None);
                    }
                    catch(Exception)
                    {
                        //Do Nothing
                    }
                }
            }
            finally
            { 
                Semaphore.Release();
            }
        }

        /// <summary>
        /// The semaphore is disposed only on the disposing path. Disposed is set afterwards in
        /// every case, so a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    Semaphore.Dispose();
                }
            }

            Disposed = true;
        }

        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in der Methode "Dispose(bool disposing)" ein.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
