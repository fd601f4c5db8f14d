/*
 * Keeps the list of connected WebSocket clients and sends JSON-serialized objects to all of them.
 * Register and Remove change the list. Broadcast serializes once and sends the same UTF-8 text
 * frame to every socket that is not closed. One SemaphoreSlim serializes all three, so the list is
 * never changed during a send. BroadcastProcessInformation also remembers its payload, and
 * Register replays that payload so a new client gets the latest process state straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Norlerex.Pks.WebApi.EventHub.WebSockets.WebSocketAbstraction;

namespace Norlerex.Pks.WebApi.EventHub.WebSockets
{


    public sealed class WebSocketHub : IWebSocketHub
    {
        /// <summary>
        /// An initial count of 1 makes this a mutual-exclusion lock. It is not reentrant, so no
        /// code holding it may call Broadcast.
        /// </summary>
        private readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// All active WebSockets.
        /// </summary>
        private IList<IWebSocket> Sockets;

        private readonly JsonSerializerOptions JsonSerializerOptions;

        private object LastProcessObject;

        public WebSocketHub()
        {
            Sockets = new List<IWebSocket>();
            JsonSerializerOptions = new JsonSerializerOptions();
            // No naming policy is set, so property names keep their C# casing, e.g.
            // ReadyForTightening. Null values are left out, and enums are written as their names.
            JsonSerializerOptions.IgnoreNullValues = true;
            JsonSerializerOptions.IgnoreReadOnlyProperties = true;
            JsonSerializerOptions.PropertyNameCaseInsensitive = true;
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

            // Runs after the semaphore is released because Broadcast acquires it again and would
            // otherwise wait forever. The replay goes to every registered socket, not only the new
            // one.
            if (LastProcessObject != null)
                Broadcast(LastProcessObject);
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

        public async Task BroadcastProcessInformation(object payload)
        {
            LastProcessObject = payload;
            await Broadcast(payload);
        }

        /// <summary>
        /// Send an object to all clients.
        /// </summary>
        public async Task Broadcast(object payload)
        {
            Semaphore.Wait();
            try
            {
                string payloadString = JsonSerializer.Serialize(payload, JsonSerializerOptions);
                byte[] bytes = Encoding.UTF8.GetBytes(payloadString);
                ArraySegment<byte> arraySegment = new ArraySegment<byte>(bytes);
                // Sockets in the Closed state are pruned here on each broadcast, not when they
                // disconnect.
                Sockets = Sockets.Where(x => x.State != WebSocketState.Closed).ToList();

                foreach (var socket in Sockets)
                {
                    try
                    {
                        // An exception from one client is swallowed so the remaining sockets still
                        // receive the message. The lock is held across every await, so broadcasts
                        // reach each socket in call order.
                        await socket.SendAsync(arraySegment, WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                Semaphore.Release();
            }
        }
    }
}
