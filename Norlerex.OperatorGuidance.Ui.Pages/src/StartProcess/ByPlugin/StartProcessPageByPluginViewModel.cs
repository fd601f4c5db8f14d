/*
 * Backs the start-process window. Setting ComponentSerialNumber immediately resolves it to a
 * component id, through the plugin or the barcode setup depending on the user's
 * ProductSelectionBy, and stores any error text. Start refuses to continue while validation errors
 * or an error message exist. Otherwise it closes the window through CloseAction and publishes an
 * OpenProcessPageRequest carrying the serial number and resolved id. The window must assign
 * CloseAction before either command runs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Input;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Plugin;
using Norlerex.OperatorGuidance.Ui.Infrastructure.Events;
using Norlerex.OperatorGuidance.Ui.Pages.Demo;
using Norlerex.Wpf.Standard.Base.ViewModel;

namespace Norlerex.OperatorGuidance.Ui.Pages.StartProcess.ByPlugin
{
    public class StartProcessPageByPluginViewModel : ValidatableViewModel
    {
        private readonly IEventPublisher EventPublisher;
        private readonly ITranslationService TranslationService;
        private readonly IPluginCaller Caller;
        private readonly IUserConfiguration UserConfiguration;
        private readonly DemoModeService DemoModeService;

        private readonly StartProcessBySetup StartProcessBySetup;
        private readonly StartProcessByPlugin StartProcessByPlugin;

        private DataSets _DataSets;

        public StartProcessPageByPluginViewModel(DataSets dataSets, IEventPublisher eventPublisher,
            ITranslationService translationService, IPluginCaller caller, IUserConfiguration userConfiguration,
            DemoModeService demoModeService, StartProcessBySetup startProcessBySetup, StartProcessByPlugin startProcessByPlugin)
        {
            StartProcessByPlugin = startProcessByPlugin;
            StartProcessBySetup = startProcessBySetup;
            EventPublisher = eventPublisher;
            TranslationService = translationService;
            Caller = caller;
            UserConfiguration = userConfiguration;
            DemoModeService = demoModeService;
            DataSets = dataSets;

            StartCommand = new RelayCommand(Start);
            CancelCommand = new RelayCommand(Cancel);
        }

        public DataSets DataSets
        {
            get => _DataSets;
            set
            {
                _DataSets = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the id from the last lookup; it is null whenever the lookup failed or threw.
        /// </summary>
        [Required] private Guid? BuildableComponentsId { get; set; }

        private string _ComponentSerialNumber;

        [Required]
        public string ComponentSerialNumber
        {
            get => _ComponentSerialNumber;
            set
            {
                _ComponentSerialNumber = value;
                // The lookup runs on every assignment, even of the same value, and before the
                // change notification, so ErrorMessage is already updated when the serial number
                // change is announced.
                TryToFindSerialNumber();
                NotifyPropertyChanged();
            }
        }

        private string _ErrorMessage;

        public string ErrorMessage
        {
            get => _ErrorMessage;
            set
            {
                _ErrorMessage = value;
                NotifyPropertyChanged();
            }
        }

        private void TryToFindSerialNumber()
        {
            try
            {
                // Any value other than ByPlugin uses the barcode setup matching.
                if (UserConfiguration.ProductSelectionBy == ProductCodeGenerationBy.ByPlugin)
                {
                    var result = StartProcessByPlugin.ByPlugin(ComponentSerialNumber);
                    ErrorMessage = result.ErrorMessage;
                    BuildableComponentsId = result.ComponentId;
                }
                else
                {
                    var result = StartProcessBySetup.BySetup(ComponentSerialNumber);
                    ErrorMessage = result.ErrorMessage;
                    BuildableComponentsId = result.ComponentId;
                }
            }
            catch (Exception ex)
            {
                // An exception from either lookup clears the id and shows its message both in
                // ErrorMessage and in a modal message box.
                ErrorMessage = ex.Message;
                BuildableComponentsId = null;
                var caption = TranslationService.Translate("Error");
                MessageBox.Show(ex.Message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public Action CloseAction { get; set; }

        public ICommand StartCommand { get; }
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Called by StartCommand and also directly from the window's Enter key handler with a null
        /// argument, which is ignored.
        /// </summary>
        public void Start(object obj)
        {
            Validate();
            // A non-empty ErrorMessage from the last lookup blocks starting even when validation
            // passes.
            if (HasErrors || !string.IsNullOrEmpty(ErrorMessage))
                return;

            DemoModeService.ShowWaitWindowIfInDemoMode();

            var openProcessPageRequest = new OpenProcessPageRequest
            {
                ComponentSerialNumber = this.ComponentSerialNumber,
                SelectedComponentId = BuildableComponentsId.Value
            };

            // The window is closed before the request is published; CloseAction is the window's
            // Close, assigned in its constructor.
            CloseAction.Invoke();
            EventPublisher.Publish(openProcessPageRequest);
        }

        private void Cancel(object obj)
        {
            // Cancel only closes the window and publishes nothing.
            CloseAction.Invoke();
        }
    }
}
