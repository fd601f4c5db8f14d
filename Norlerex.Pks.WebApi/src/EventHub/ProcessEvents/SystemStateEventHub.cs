/*
 * Builds a system-state snapshot and pushes it to every connected WebSocket client.
 * NewStatusMessage takes the process state, the ready flag and the current step from the caller.
 * It adds a translated status text and the finished and NIO step lists and IO/NIO counters read
 * from the shared ProcessModel. It then hands the message to
 * IWebSocketHub.BroadcastProcessInformation, which also keeps it as the latest process message for
 * clients that connect later. The nested classes define the JSON shape clients receive.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.WebApi.EventHub.WebSockets;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.EventHub.ProcessEvents
{
    public sealed class SystemStateEventHub : ISystemStateEventHub
    {
        private readonly IWebSocketHub WebSocketHub;
        private readonly ITranslationService TranslationService;
        private readonly ProcessModel ProcessModel;

        public SystemStateEventHub(IWebSocketHub webSocketHub, ITranslationService translationService, ProcessModel processModel)
        {
            WebSocketHub = webSocketHub;
            TranslationService = translationService;
            ProcessModel = processModel;
        }

        public void NewStatusMessage(Position.ProcessState processState, string newStatusLanguageIdentifier, bool ready, int? currentStepInPosition)
        {
            SystemStateContentEventMessage payload = new SystemStateContentEventMessage();
            payload.Content = new SystemStateContent();
            payload.Content.ReadyForTightening = ready;
            payload.Content.ProcessState = processState;
            payload.Content.CurrentStepInPosition = currentStepInPosition;
            // The identifier is translated here, so clients receive display text rather than the
            // language identifier itself.
            payload.Content.StatusText = TranslationService.Translate(newStatusLanguageIdentifier);
            payload.Content.FinishedStepNumbers = ProcessModel.FinishedSteps.StepNumbers;
            payload.Content.StepNumbersWithNIOResults = ProcessModel.StepNumbersWithNIOResults.StepNumbers;
            // Null when the model has no sequence. The hub's serializer leaves null properties
            // out, so the field is then missing from the JSON rather than sent as null.
            payload.Content.CurrentSequenceId = ProcessModel?.Sequence?.SequenceIdentifier;
            payload.Content.NumberOfIoParts = ProcessModel.NumberOfIoParts;
            payload.Content.NumberOfNioParts = ProcessModel.NumberOfNioParts;
            payload.Content.NumberOfIoSteps = ProcessModel.NumberOfIoSteps;
            payload.Content.NumberOfNioSteps = ProcessModel.NumberOfNioSteps;
            WebSocketHub.BroadcastProcessInformation(payload);
        }

        public sealed class SystemStateContentEventMessage
        {
            public SystemStateContent Content { get; set; }
            /// <summary>
            /// Has a setter, so the hub's IgnoreReadOnlyProperties option does not drop it. Each
            /// message carries this fixed string next to Content.
            /// </summary>
            public string MessageType { get; set; } = "/events/SystemState";
        }

        public class SystemStateContent
        {
            public int? CurrentSequenceId { get; set; }
            /// <summary>
            /// Nullable here although NewStatusMessage always sets it. It is written as the enum
            /// member name because the hub registers a string enum converter.
            /// </summary>
            public Position.ProcessState? ProcessState { get; set; }
            public bool ReadyForTightening { get; set; }
            public string StatusText { get; set; }
            public int? CurrentStepInPosition { get; set; }
            public List<int> FinishedStepNumbers { get; set; }
            public List<int> StepNumbersWithNIOResults { get; set; }
            public int NumberOfIoParts { get; set; }
            public int NumberOfNioParts { get; set; }
            public int NumberOfIoSteps { get; set; }
            public int NumberOfNioSteps { get; set; }

        }
    }
}
