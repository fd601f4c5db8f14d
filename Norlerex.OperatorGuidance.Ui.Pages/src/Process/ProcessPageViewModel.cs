/*
 * View model for a page that guides an operator through a screwing process. Start extracts the
 * presentation, starts the device link and awaits the logic consumer. Screwing results arrive as
 * IoCommand or NioCommand events. Each one updates the last torque, angle and state shown on the
 * page and may request a full-screen confirmation window. After every result, and on
 * StopProcessCommand, CheckFinished asks LogicConsumer whether the process is done. If it is, Next
 * either restarts the same component or closes the page through CloseAction, which the owner must
 * set before Cancel or Next runs.
 */
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic;
using Norlerex.OperatorGuidance.Services.Logic.DeviceLink;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using Norlerex.OperatorGuidance.Ui.Pages.ConfirmFullScreen;
using Norlerex.OperatorGuidance.Ui.Properties;
using Norlerex.Wpf.Standard.Base.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;

namespace Norlerex.OperatorGuidance.Ui.Pages.Process
{
    public class ProcessPageViewModel : ViewModelBase,
        IEventConsumer<IoCommand>,
        IEventConsumer<NioCommand>,
        IEventConsumer<StopProcessCommand>
    {
        private readonly LogicConsumer LogicConsumer;
        private readonly DeviceLinkService DeviceLinkService;
        private readonly IUserConfiguration UserConfiguration;
        private readonly IEventPublisher EventPublisher;
        private string _ComponentIndividualName;
        private Guid _BuildableCompomentId;
        private string _LastTorque;
        private string _LastAngle;
        private string _LastState;
        private bool _WaitForFirstScrewing;
        private bool _IsFinished;
        private string _CancelButtonText;

        public ProcessPageViewModel(LogicConsumer logicConsumer,
            DeviceLinkService deviceLinkService,
            ITranslationService translationService,
            IUserConfiguration userConfiguration,
            IEventPublisher eventPublisher)
        {
            LogicConsumer = logicConsumer;
            DeviceLinkService = deviceLinkService;
            UserConfiguration = userConfiguration;
            EventPublisher = eventPublisher;
            CancelCommand = new RelayCommand(Cancel);
            // The caption is translated once, at construction; nothing else in this class assigns
            // it.
            CancelButtonText = translationService.Translate("Text_Cancel");
            NextCommand = new RelayCommand(Next);
        }

        /// <summary>
        /// Resets the waiting and finished flags before any service starts, so the page shows the
        /// waiting state for the new run. The order is: extract the presentation, start the device
        /// link, then await the logic start with the optional slide number.
        /// </summary>
        public async Task Start(Guid buildableCompomentId,
            string componentIndividualName,
            int? goToSlideNumber)
        {
            ComponentIndividualName = componentIndividualName;
            _BuildableCompomentId = buildableCompomentId;
            WaitForFirstScrewing = true;
            IsFinished = false;
            LogicConsumer.ExtractPowerPoint(buildableCompomentId, componentIndividualName, Properties.Resources.ProductName);
            DeviceLinkService.Start(buildableCompomentId, componentIndividualName);
            await LogicConsumer.Start(buildableCompomentId, componentIndividualName, Properties.Resources.ProductName, goToSlideNumber);
        }

        public bool WaitForFirstScrewing
        {
            get => _WaitForFirstScrewing;
            set
            {
                _WaitForFirstScrewing = value;
                NotifyPropertyChanged(nameof(WaitForFirstScrewing));
            }
        }

        public bool IsFinished
        {
            get => _IsFinished;
            set
            {
                _IsFinished = value;
                NotifyPropertyChanged(nameof(IsFinished));
            }
        }

        public string LastTorque
        {
            get => _LastTorque;
            set
            {
                _LastTorque = value;
                NotifyPropertyChanged(nameof(LastTorque));
            }
        }

        public string LastAngle
        {
            get => _LastAngle;
            set
            {
                _LastAngle = value;
                NotifyPropertyChanged(nameof(LastAngle));
            }
        }

        public string CancelButtonText
        {
            get => _CancelButtonText;
            set
            {
                _CancelButtonText = value;
                NotifyPropertyChanged(nameof(CancelButtonText));
            }
        }

        public string LastState
        {
            get => _LastState;
            set
            {
                _LastState = value;
                NotifyPropertyChanged(nameof(LastState));
                // LastStateColor is derived from LastState, so both notifications are raised
                // together to keep the bound colour in step.
                NotifyPropertyChanged(nameof(LastStateColor));
            }
        }

        /// <summary>
        /// A case-insensitive match on "IO" gives green (0, 200, 0). Any other text, such as "NIO",
        /// gives red (200, 0, 0). A new brush is built on every read.
        /// </summary>
        public Brush LastStateColor => LastState.IsTheSameIgnoreCase("IO") ? new SolidColorBrush(Color.FromRgb(0, 200, 0)) : new SolidColorBrush(Color.FromRgb(200, 0, 0));

        public string ComponentIndividualName
        {
            get => _ComponentIndividualName;
            set
            {
                _ComponentIndividualName = value;
                NotifyPropertyChanged(nameof(ComponentIndividualName));
            }
        }

        /// <summary>
        /// Stops the device link first, then awaits the logic stop for the component id stored by
        /// the last Start.
        /// </summary>
        public async Task Stop()
        {
            DeviceLinkService.Stop();
            await LogicConsumer.Stop(_BuildableCompomentId);
        }

        public ICommand CancelCommand { get; }
        public ICommand NextCommand { get; }
        public Action CloseAction { get; set; }

        public void Cancel(object obj)
        {
            // Invoke is called without a null check, so CloseAction has to be assigned first.
            CloseAction.Invoke();
        }
        public void Next(object obj)
        {
            // In CollectProductDescriptions mode the same component is started again without a
            // slide number. The returned task is not awaited, so Next returns before the restart
            // completes. In every other mode the page closes.
            if (UserConfiguration.ProductSelectionBy == ProductCodeGenerationBy.CollectProductDescriptions)
            {
                Start(_BuildableCompomentId, ComponentIndividualName, null);
            }
            else
            {
                CloseAction.Invoke();
            }
        }

        public void HandleEvent(IoCommand eventMessage)
        {
            WaitForFirstScrewing = false;
            LastState = "IO";
            SetLastValues(eventMessage);
            // An IO result asks for confirmation when results must be acknowledged either in
            // consolidated mode or for every IO result.
            if (UserConfiguration.AcknowledgeResultsSetting == AcknowledgeResultsSettings.OnlyWithConsolidatedResults ||
                UserConfiguration.AcknowledgeResultsSetting == AcknowledgeResultsSettings.EveryIOResult)
            {
                EventPublisher.Publish(new OpenWindowRequest(typeof(ConfirmFullScreenWindow)));
            }
            // The finish check runs after the confirmation request is published, so that request
            // goes out before any restart or close.
            CheckFinished();
        }

        public void HandleEvent(NioCommand eventMessage)
        {
            WaitForFirstScrewing = false;
            LastState = "NIO";
            SetLastValues(eventMessage);
            // Same as the IO handler, except that the per-result setting checked here is
            // EveryNIOResult.
            if (UserConfiguration.AcknowledgeResultsSetting == AcknowledgeResultsSettings.OnlyWithConsolidatedResults ||
                UserConfiguration.AcknowledgeResultsSetting == AcknowledgeResultsSettings.EveryNIOResult)
            {
                EventPublisher.Publish(new OpenWindowRequest(typeof(ConfirmFullScreenWindow)));
            }
            CheckFinished();
        }

        /// <summary>
        /// Prefers the third angle, then the second, then the first. The torque is taken from the
        /// same stage as the chosen angle, even if that torque is empty. For example, with Angle3
        /// empty and Angle2 "45", LastAngle becomes "45" and LastTorque becomes Torque2. If all
        /// three angles are empty, the previous values stay on screen.
        /// </summary>
        private void SetLastValues(CommandBase eventMessage)
        {
            if (!string.IsNullOrEmpty(eventMessage.Angle3))
            {
                LastAngle = eventMessage.Angle3;
                LastTorque = eventMessage.Torque3;
            }
            else if (!string.IsNullOrEmpty(eventMessage.Angle2))
            {
                LastAngle = eventMessage.Angle2;
                LastTorque = eventMessage.Torque2;
            }
            else if (!string.IsNullOrEmpty(eventMessage.Angle))
            {
                LastAngle = eventMessage.Angle;
                LastTorque = eventMessage.Torque;
            }
        }

        /// <summary>
        /// This event leaves the displayed values unchanged; it only triggers the finish check.
        /// </summary>
        public void HandleEvent(StopProcessCommand eventMessage)
        {
            CheckFinished();
        }

        private void CheckFinished()
        {
            // When the logic reports the process as finished, Next(null) either restarts or
            // closes, depending on the product selection setting.
            if (LogicConsumer.IsFinished())
            {
                Next(null);
            }
        }
    }
}
