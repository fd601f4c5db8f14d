/*
 * Answers ADS requests for the no-load current adjustment: the request's index offset selects
 * start, status, result, reset or debug messages, and the method returns an ADS error code plus an
 * optional byte payload. Debug text arrives over a websocket. StartWebsocketMessageReceiver
 * subscribes a handler that enqueues every message into LastMessagesList, GetDebugMessages drains
 * that queue on each read, and StopWebsocketMessageReceiver disconnects and empties it.
 */
using System;
using System.Collections.Generic;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Infrastructure;
using Norlerex.Common;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Utilities;

namespace Norlerex.ADSHttp.AST12.XP.Internal
{
    public partial class AST12NoLoadCurrentAdjustment : ASTNoLoadCurrentAdjustment
    {
        private readonly string UrlForWebsocket;
        private readonly ILeerlaufstromabgleichService LeerlaufstromAbgleichService;
        /// <summary>
        /// Ten is only the initial capacity. The queue keeps growing while messages arrive, and
        /// only GetDebugMessages limits how many leave per read.
        /// </summary>
        private readonly Queue<string> LastMessagesList = new Queue<string>(MaxDebugStringArrayLength);
        private readonly IWebSocket WebSocketMessageHandler;
        private const int MaxDebugStringArrayLength = 10;

        public AST12NoLoadCurrentAdjustment(Ablaufsteuerung.Services.Infrastructure.Configuration.IConfigurationService configuration, ILeerlaufstromabgleichService leerlaufstromAbgleichService, IWebSocket webSocket) 
            : base("", "")
        {
            // Host and port only, without a scheme: host h with port 8080 gives "h:8080". The
            // debug path is passed separately when connecting.
            UrlForWebsocket = $"{configuration.ApiBaseUri.Host}:{configuration.ApiBaseUri.Port}";
            LeerlaufstromAbgleichService = leerlaufstromAbgleichService;
            WebSocketMessageHandler = webSocket;
        }
        
        public override AdsErrorCode Handle(MessageBuffer msg, out byte[] resultData)
        {
            var filterResult = AdsErrorCode.NoError;
            // Stays null for the Start offset and for unknown offsets, so those replies carry no
            // payload.
            resultData = null;

            var index = msg.indexOffset;
            switch (index)
            {
                case AST_ReadWriteOffsets.NoLoadCurrentAdjustment_IndexOffset_Start:
                    if (!HandleStart())
                    {
                        filterResult = AdsErrorCode.ClientError;
                    }

                    break;
                case AST_ReadWriteOffsets.NoLoadCurrentAdjustment_IndexOffset_Status:
                    var status = GetStatus();
                    resultData = status.ToByteArray();
                    break;
                case AST_ReadWriteOffsets.NoLoadCurrentAdjustment_IndexOffset_Result:
                    var actualResult = GetResult();
                    resultData = actualResult.ToByteArray();
                    break;
                case AST_ReadWriteOffsets.NoLoadCurrentAdjustment_IndexOffset_Reset:
                    var wasAbgleichResetted = HandleReset();
                    resultData = wasAbgleichResetted.ToByteArray();
                    break;
                case AST_ReadWriteOffsets.NoLoadCurrentAdjustment_IndexOffset_DebugMessages:
                    resultData = GetDebugMessages();
                    break;

                default:
                    filterResult = AdsErrorCode.DeviceInvalidOffset;
                    break;
            }

            return filterResult;
        }

        private byte[] GetDebugMessages()
        {
            var list = new List<string>();
            // Reading removes messages: with 13 queued, the first call returns 10, the second 3
            // and a third an empty list.
            while (list.Count < MaxDebugStringArrayLength && LastMessagesList.Count > 0)
            {
                list.Add(LastMessagesList.Dequeue());
            }

            // The array is always built for ten entries, however many messages were taken.
            var array = new AdsBinaryStringArray(MaxDebugStringArrayLength);
            return array.GetByteArrayRepresentation(list);
        }

        private void StartWebsocketMessageReceiver()
        {
            // Each call subscribes one more handler, so two calls mean every message is enqueued
            // twice.
            WebSocketMessageHandler.OnNewMessage += (sender, data) =>
            {
                Logger.LogExtendedDebug("[LoadAdjustment] Enqueueing new message:" + data);
                LastMessagesList.Enqueue(data);
            };
            Logger.LogExtendedDebug("[Ws] Connect to event: " + UrlForWebsocket + "/internal/leerlaufstromabgleich/ws/debug");
            // Subscribing before connecting means messages sent right after the connection opens
            // already find a handler.
            WebSocketMessageHandler.ConnectToEvent(UrlForWebsocket, "/internal/leerlaufstromabgleich/ws/debug");
        }

        private void StopWebsocketMessageReceiver()
        {
            Logger.LogExtendedDebug("[Ws] disconnect");
            WebSocketMessageHandler.Disconnect();
            // The queue is cleared after disconnecting and dropping subscriptions, so unread debug
            // messages are discarded.
            WebSocketMessageHandler.ResetNewMessageSubscriptions();
            LastMessagesList.Clear();
        }
    }
}
