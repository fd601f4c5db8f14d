using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.Documentation;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable;
using Norlerex.OperatorGuidance.Services.Logic.WindowAutomation;
using Norlerex.OperatorGuidance.Services.Logic.WindowAutomation.PowerPoint;

namespace Norlerex.OperatorGuidance.Services.Logic
{
    /// <summary>
    /// Runs one component's process: shows its pages, enables the tool for the page's program,
    /// writes every result to the documentation and moves to the page an IO or NIO result names.
    /// The process is finished when an IO result has no next page or a page ends the presentation;
    /// a StopProcessCommand then announces it.
    /// </summary>
    public class LogicConsumer : IEventConsumer<IoCommand>, IEventConsumer<NioCommand>
    {
        private readonly DataSets DataSets;
        private readonly IUserConfiguration UserConfiguration;
        private readonly IEventPublisher EventPublisher;
        private readonly ITranslationService TranslationService;
        private readonly IErrorLogging ErrorLogging;
        private readonly IDateTimeProvider DateTimeProvider;
        private readonly IToolEnableService ToolEnableService;
        private readonly ITypeLoader TypeLoader;

        private BuildableComponent Component;
        private string SerialNumber;
        private DocumentationService DocumentationService;
        private IWindowAutomation WindowAutomation;
        private bool Finished;

        public LogicConsumer(DataSets dataSets, IUserConfiguration userConfiguration, IEventPublisher eventPublisher, ITranslationService translationService,
            IErrorLogging errorLogging, IDateTimeProvider dateTimeProvider, IToolEnableService toolEnableService, ITypeLoader typeLoader)
        {
            DataSets = dataSets;
            UserConfiguration = userConfiguration;
            EventPublisher = eventPublisher;
            TranslationService = translationService;
            ErrorLogging = errorLogging;
            DateTimeProvider = dateTimeProvider;
            ToolEnableService = toolEnableService;
            TypeLoader = typeLoader;
        }

        public PageCommand CurrentPageCommand { get; private set; }

        /// <summary>
        /// Reads the page commands from the slide notes of a presentation-driven component.
        /// </summary>
        public void ExtractPowerPoint(Guid buildableComponentId, string componentSerialNumber, string applicationName)
        {
            var component = FindComponent(buildableComponentId);
            if (component.PageCommandType != PageCommandTypes.ByPresentation) return;
            // Read from the local copy; the component keeps its own file name.
            var copy = new BuildableComponent { FileToUse = PresentationFile(component, applicationName) };
            try
            {
                new ExtractInstructionsFromPowerPoint(UserConfiguration).Extract(copy);
            }
            catch (Exception exception)
            {
                ErrorLogging.Log(exception, component.FileToUse);
            }

            if (copy.PageCommands.Count > 0) component.PageCommands = copy.PageCommands;
        }

        public async Task Start(Guid buildableComponentId, string componentSerialNumber, string applicationName, int? goToSlideNumber)
        {
            Component = FindComponent(buildableComponentId);
            SerialNumber = componentSerialNumber;
            Finished = false;
            DocumentationService = new DocumentationService(DateTimeProvider, TranslationService, ErrorLogging, UserConfiguration, componentSerialNumber);
            EventPublisher.Publish(new StartProcessCommand { SerialNumber = componentSerialNumber });

            if (Component.PageCommandType == PageCommandTypes.ByPresentation)
            {
                var file = PresentationFile(Component, applicationName);
                WindowAutomation = TypeLoader.LoadAndResolve<IWindowAutomation>().FirstOrDefault(c => c.DoesSupport(Path.GetExtension(file)));
                WindowAutomation?.Start(file, goToSlideNumber);
            }

            await ShowPage(goToSlideNumber ?? Component.PageCommands.Select(c => c.ActivePage).DefaultIfEmpty(1).Min());
        }

        public async Task Stop(Guid buildableComponentId)
        {
            if (Component == null) return;
            WindowAutomation?.Close();
            WindowAutomation = null;
            Component = null;
            await ToolEnableService.DisableAllTools(buildableComponentId);
        }

        public bool IsFinished()
        {
            return Finished;
        }

        public void HandleEvent(IoCommand eventMessage)
        {
            HandleResult(eventMessage, CurrentPageCommand?.NextPageOnIo, true);
        }

        public void HandleEvent(NioCommand eventMessage)
        {
            HandleResult(eventMessage, CurrentPageCommand?.NextPageOnNio ?? CurrentPageCommand?.ActivePage, false);
        }

        private async void HandleResult(CommandBase result, int? nextPage, bool wasIo)
        {
            if (Component == null || Finished || CurrentPageCommand == null) return;

            try
            {
                DocumentationService.AppendAndSave(result, Component, CurrentPageCommand);
                if (wasIo && (nextPage == null || CurrentPageCommand.EndPresentation))
                {
                    await Finish();
                    return;
                }

                await ShowPage(nextPage ?? CurrentPageCommand.ActivePage);
            }
            catch (Exception exception)
            {
                ErrorLogging.Log(exception, nameof(LogicConsumer));
            }
        }

        /// <summary>
        /// Shows the page and enables its program; a page with a pause moves on to its IO page
        /// once the pause is over.
        /// </summary>
        private async Task ShowPage(int pageNumber)
        {
            var previous = CurrentPageCommand;
            CurrentPageCommand = Component.PageCommands.FirstOrDefault(c => c.ActivePage == pageNumber);
            if (CurrentPageCommand == null) return;

            if (previous != null && previous.ActivePage != pageNumber) WindowAutomation?.Goto(pageNumber);

            if (CurrentPageCommand.EndPresentation)
            {
                await Finish();
                return;
            }

            var address = string.IsNullOrEmpty(CurrentPageCommand.IpAdressToUse) ? UserConfiguration.IpAdress : CurrentPageCommand.IpAdressToUse;
            await ToolEnableService.DisableAllToolsDuringProcess(Component.BuildableComponentsId);
            await ToolEnableService.EnableDuringProcess(address, CurrentPageCommand, Component.BuildableComponentsId);

            if (CurrentPageCommand.SleepTime != null && CurrentPageCommand.NextPageOnIo != null)
            {
                var page = CurrentPageCommand;
                await Task.Delay(TimeSpan.FromSeconds((double)CurrentPageCommand.SleepTime.Value));
                if (CurrentPageCommand == page) await ShowPage(page.NextPageOnIo.Value);
            }
        }

        /// <summary>
        /// Tells the finished-plugins and the process page that the component is done.
        /// </summary>
        private async Task Finish()
        {
            var componentId = Component.BuildableComponentsId;
            Finished = true;
            EventPublisher.Publish(new StopProcessCommand { SerialNumber = SerialNumber });
            await ToolEnableService.DisableAllToolsDuringProcess(componentId);
        }

        private BuildableComponent FindComponent(Guid buildableComponentId)
        {
            return DataSets.AllComponents.First(c => c.BuildableComponentsId == buildableComponentId);
        }

        /// <summary>
        /// The local copy that the network sync made, or the original file when there is none.
        /// </summary>
        private static string PresentationFile(BuildableComponent component, string applicationName)
        {
            var local = component.LocalFileToUse(applicationName);
            return File.Exists(local) ? local : component.FileToUse;
        }
    }
}
