using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AstControllerStandIn;
using Microsoft.Extensions.Configuration;
using Moq;
using Norlerex.Ast.Communication.HardwareDetection.Default;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Settings;
using Norlerex.Ast.Communication.Settings.Algorithms;
using Norlerex.Core.Base.Crosscutting.Dependency;
using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.OperatorGuidance.Services.Data;
using Norlerex.OperatorGuidance.Services.Data.BuildableComponents;
using Norlerex.OperatorGuidance.Services.Data.Model;
using Norlerex.OperatorGuidance.Services.Data.PageCommands;
using Norlerex.OperatorGuidance.Services.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic;
using Norlerex.OperatorGuidance.Services.Logic.AstOperations;
using Norlerex.OperatorGuidance.Services.Logic.DeviceLink;
using Norlerex.OperatorGuidance.Services.Logic.Documentation;
using Norlerex.OperatorGuidance.Services.Logic.Events;
using Norlerex.OperatorGuidance.Services.Logic.NetworkSynchronization;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST12;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.AST40;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.GeneralSettings;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.Infrastructure;
using Norlerex.OperatorGuidance.Services.Logic.ToolEnable.ComCenter.ToolSettings;
using Xunit;

namespace Norlerex.OperatorGuidance.Services.Tests
{
    /// <summary>The operator guidance services joined as the program joins them, against the controller stand-in.</summary>
    public class OperatorGuidanceServicesTests : IDisposable
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), "og-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Mock<IUserConfiguration> Configuration = new Mock<IUserConfiguration>();
        private readonly Events Published = new Events();
        private readonly List<Exception> Errors = new List<Exception>();
        private readonly ITranslationService Translation = Mock.Of<ITranslationService>();

        public OperatorGuidanceServicesTests()
        {
            Directory.CreateDirectory(Folder);
            Configuration.SetupAllProperties();
            Configuration.Object.PoolingTimeInMilliseconds = 50;
            Mock.Get(Translation).Setup(c => c.Translate(It.IsAny<string>())).Returns<string>(key => key);
            Mock.Get(Translation).Setup(c => c.Translate(It.IsAny<string>(), It.IsAny<object[]>())).Returns<string, object[]>((key, args) => key);
        }

        private readonly string AppName = "og-tests-" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            Directory.Delete(Folder, true);
            var local = Norlerex.Core.Base.DataAccess.FileSystem.NorlerexFolders.LocalApplicationData(AppName).Folder;
            Directory.Delete(local, true);
        }

        private sealed class Events : IEventPublisher
        {
            public readonly BlockingCollection<object> All = new BlockingCollection<object>();
            public void Publish<T>(T eventMessage) => All.Add(eventMessage);
        }

        private IErrorLogging Logging()
        {
            var logging = new Mock<IErrorLogging>();
            logging.Setup(c => c.Log(It.IsAny<Exception>(), It.IsAny<string>())).Callback<Exception, string>((e, s) => Errors.Add(e));
            logging.Setup(c => c.Log(It.IsAny<Exception>())).Callback<Exception>(Errors.Add);
            return logging.Object;
        }

        private static BuildableComponent Component(string address, params PageCommand[] pages) => new BuildableComponent
        {
            Name = "Housing", ComponentCode = "H-1", PageCommands = new System.Collections.ObjectModel.ObservableCollection<PageCommand>(pages.Select(p => { p.IpAdressToUse = address; return p; }))
        };

        [Fact]
        public void The_device_link_publishes_each_new_result_of_the_controller_and_skips_the_release_program()
        {
            using var ast = new AstController("AST11");
            ast.PutFile("/mnt/mmc/finaldata/actual.csv", Encoding.UTF8.GetBytes("1,1,3,0,0.8,x,2.0,45"));
            Configuration.Object.ConnectionTypeToUse = ConnectionType.NetworkAst11;
            Configuration.Object.ReleaseProgrammNr = "99";
            var dataSets = new DataSets();
            var component = Component(ast.Address, new PageCommand { ActivePage = 1 });
            dataSets.AllComponents.Add(component);

            var container = new UnityResolver();
            container.RegisterInstance(Configuration.Object);
            container.RegisterInstance<IEventPublisher>(Published);
            container.RegisterInstance(Translation);
            container.RegisterInstance(Mock.Of<IConfiguration>(c => c[It.IsAny<string>()] == "http://127.0.0.1/"));
            var links = new DeviceLinkService(new DependencyTypeLoader(container), new AllIpAdresses(dataSets, Configuration.Object));
            links.Start(component.BuildableComponentsId, "SN-1");
            try
            {
                ast.PutFile("/mnt/mmc/finaldata/actual.csv", Encoding.UTF8.GetBytes("1,1,99,0,0.8,x,2.1,46"));
                Thread.Sleep(500);
                ast.PutFile("/mnt/mmc/finaldata/actual.csv", Encoding.UTF8.GetBytes("1,1,5,0,1.2,x,3.5,90"));
                var io = (IoCommand)Next();
                ast.PutFile("/mnt/mmc/finaldata/actual.csv", Encoding.UTF8.GetBytes("1,1,5,2,1.3,x,1.0,10"));
                var nio = (NioCommand)Next();

                Assert.Equal(("SN-1", "5", "3.5", "90", "1.2"), (io.SerialNumber, io.SequenceNumber, io.Torque, io.Angle, io.Duration));
                Assert.Equal(("1.0", "10", false), (nio.Torque, nio.Angle, nio.WasIo));
                Assert.Empty(Published.All);
            }
            finally
            {
                links.Stop();
            }
        }

        private object Next() => Published.All.TryTake(out var item, 5000) ? item : throw new TimeoutException();

        [Fact]
        public async Task Tool_enable_selects_the_page_program_with_free_start_and_disabling_takes_it_back()
        {
            using var ast = new AstController("AST11");
            Configuration.Object.ConnectionTypeToUse = ConnectionType.NetworkAst11;
            Configuration.Object.DisableToolWhenNotInProcess = true;
            var dataSets = new DataSets();
            var page = new PageCommand { ActivePage = 1, ActivePageProgramNumber = 5 };
            var component = Component(ast.Address, page);
            dataSets.AllComponents.Add(component);
            var settings = new AstSettingsService(new AstHardwareDetectionService(new DefaultDownloadService()), new AlgorithmForSendingSettings());
            var http = new HttpClientService(new System.Net.Http.HttpClient());
            var service = new ToolEnableService(Configuration.Object,
                new ComCenterToolSettingsAlgorithm(http, new ComCenterToolSettingsParsingService(), Configuration.Object),
                new ComCenterGeneralSettingsAlgorithm(http, new ComCenterGeneralSettingsParsingService()),
                new Ast12ToolSettings(null), settings, new AllIpAdresses(dataSets, Configuration.Object), Mock.Of<IAstOperationService>(), null);

            await service.Enable(ast.Address, page);
            Assert.Equal(("5", "1"), (ast.Settings["pchoice"], ast.Settings["freestart"]));

            await service.DisableAllTools(component.BuildableComponentsId);
            Assert.Equal(("1", "0"), (ast.Settings["pchoice"], ast.Settings["freestart"]));
        }

        [Fact]
        public async Task Program_selection_posts_back_the_settings_the_box_shows_now_after_they_were_changed_on_the_box()
        {
            using var ast = new AstController("ComCenter 10").WithPluginPages();
            var postedNames = new List<string>();
            ast.Handlers.Insert(0, r =>
            {
                if (r.Method != "POST" || r["site"] != "syssettings") return null;
                postedNames.Add(r["devname"]);
                return AstReply.Html("");
            });
            var programChoice = new ComCenterGeneralSettingsAlgorithm(new HttpClientService(new System.Net.Http.HttpClient()), new ComCenterGeneralSettingsParsingService());

            ast.Settings["devname"] = "Line1";
            Assert.True(await programChoice.SetHttpProgramChoice(ast.Address));
            ast.Settings["devname"] = "Line2";
            Assert.True(await programChoice.SetHttpProgramChoice(ast.Address));

            Assert.Equal(new[] { "Line1", "Line2" }, postedNames);
        }

        [Fact]
        public async Task Ast40_tool_enable_refuses_a_missing_program_file_before_calling_the_controller()
        {
            Configuration.Object.FilePathToAst40Programms = Path.Combine(Folder, "missing.tar.gz");
            var service = new Ast40ToolEnableService(null, Configuration.Object, Translation);

            var exception = await Assert.ThrowsAsync<Exception>(() => service.Enable("127.0.0.1"));
            Assert.Equal("AST40FileDoesNotExist", exception.Message);
        }

        [Fact]
        public void Documentation_writes_the_attempt_to_one_Excel_file_and_a_new_attempt_to_the_next_file()
        {
            Configuration.Object.RepairProgrammNumbers = "9";
            var component = Component("127.0.0.1", new PageCommand { ActivePage = 2 });
            component.ShouldSaveProcessData = true;
            component.SaveProcessDataToFolder = Folder;
            component.FileToUse = Path.Combine(Folder, "guide.pptx");
            var documentation = new DocumentationService(new DefaultDateTimeProvider(), Translation, Logging(), Configuration.Object, "SN-7");
            var results = new CommandBase[] { new IoCommand { SequenceNumber = "5" }, new IoCommand { SequenceNumber = "9" }, new NioCommand { SequenceNumber = "5" } };

            foreach (var result in results) documentation.AppendAndSave(result, component, component.PageCommands[0]);
            new DocumentationService(new DefaultDateTimeProvider(), Translation, Logging(), Configuration.Object, "SN-7").AppendAndSave(new IoCommand(), component, component.PageCommands[0]);

            Assert.Equal(new[] { "SN-7_0.xlsx", "SN-7_1.xlsx" }, Directory.GetFiles(Folder).Select(Path.GetFileName).OrderBy(c => c));
            Assert.Equal(new[] { 1, 2, 2 }, results.Select(c => c.Position));
            Assert.All(results, c => Assert.Equal(("SN-7", 2, "guide.pptx"), (c.SerialNumber, c.SlideNumber, c.FileName)));
            using var workbook = new ClosedXML.Excel.XLWorkbook(Path.Combine(Folder, "SN-7_0.xlsx"));
            Assert.Equal(4, workbook.Worksheet("Results").LastRowUsed().RowNumber());
        }

        [Fact]
        public void The_file_name_template_takes_the_component_values_and_keeps_subfolders()
        {
            Configuration.Object.FileSaveTemplate = "@componentcode@/@componentname@_@componentserialnumber@";
            var name = new FileMappingCustom(Configuration.Object, new DefaultDateTimeProvider()).FileName(Component("a"), "SN-7");

            Assert.Equal("H-1/Housing_SN-7_0.xlsx", name);
        }

        [Fact]
        public async Task Network_sync_copies_a_changed_presentation_once_and_reports_the_bytes()
        {
            var source = Path.Combine(Folder, "guide.pptx");
            File.WriteAllBytes(source, new byte[3000]);
            var dataSets = new DataSets();
            var component = Component("a");
            component.FileToUse = source;
            dataSets.AllComponents.Add(component);
            var container = new UnityResolver();
            container.RegisterInstance(dataSets);
            var applicationName = AppName;
            var sync = new SyncEverything(container, Published, applicationName);
            await sync.SyncPresentations();
            var copied = Published.All.Cast<SyncInformation>().ToList();
            await sync.SyncPresentations();

            Assert.Equal(new byte[3000], File.ReadAllBytes(component.LocalFileToUse(applicationName)));
            Assert.Equal((3000L, 3000L, true, false), (copied.Last().TotalBytesToTransfer, copied.Last().BytesAlreadyTransfered, copied.Last().SyncFinished, copied.Last().SyncError));
            Assert.Equal(0L, Published.All.Cast<SyncInformation>().Last().TotalBytesToTransfer);
        }

        private string Presentation(params string[] notes)
        {
            var path = Path.Combine(Folder, "guide.pptx");
            using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
            for (int i = 0; i < notes.Length; i++)
            {
                using (var slide = new StreamWriter(zip.CreateEntry($"ppt/slides/slide{i + 1}.xml").Open())) slide.Write("<p:sld xmlns:p=\"p\"/>");
                using var note = new StreamWriter(zip.CreateEntry($"ppt/notesSlides/notesSlide{i + 1}.xml").Open());
                note.Write($"<p:notes xmlns:p=\"p\" xmlns:a=\"a\"><a:t>{notes[i]}</a:t></p:notes>");
            }
            return path;
        }

        [Fact]
        public async Task A_process_moves_through_the_pages_on_results_enables_each_page_program_and_documents_the_results()
        {
            var dataSets = new DataSets();
            var component = Component(null);
            component.PageCommandType = PageCommandTypes.ByPresentation;
            component.FileToUse = Presentation("Guidance:5;2;1", "Guidance:7", "Guidance:EndPresentation");
            component.ShouldSaveProcessData = true;
            component.SaveProcessDataToFolder = Folder;
            dataSets.AllComponents.Add(component);
            Configuration.Object.IpAdress = "127.0.0.1";
            var toolEnable = new Mock<IToolEnableService>();
            var logic = new LogicConsumer(dataSets, Configuration.Object, Published, Translation, Logging(), new DefaultDateTimeProvider(), toolEnable.Object, Mock.Of<ITypeLoader>(c => c.LoadAndResolve<Logic.WindowAutomation.IWindowAutomation>() == new List<Logic.WindowAutomation.IWindowAutomation>()));

            logic.ExtractPowerPoint(component.BuildableComponentsId, "SN-3", AppName);
            await logic.Start(component.BuildableComponentsId, "SN-3", AppName, null);
            logic.HandleEvent(new NioCommand());
            var afterNio = logic.CurrentPageCommand.ActivePage;
            logic.HandleEvent(new IoCommand());
            var afterIo = logic.CurrentPageCommand.ActivePage;
            logic.HandleEvent(new IoCommand());

            Assert.Equal(new int?[] { 5, 2, 1 }, new int?[] { component.PageCommands[0].ActivePageProgramNumber, component.PageCommands[0].NextPageOnIo, component.PageCommands[0].NextPageOnNio });
            Assert.Equal((1, 2, true), (afterNio, afterIo, logic.IsFinished()));
            toolEnable.Verify(c => c.EnableDuringProcess("127.0.0.1", It.Is<PageCommand>(p => p.ActivePageProgramNumber == 7), component.BuildableComponentsId));
            Assert.Equal(new[] { typeof(StartProcessCommand), typeof(StopProcessCommand) }, Published.All.Select(c => c.GetType()));
            Assert.True(File.Exists(Path.Combine(Folder, "SN-3_0.xlsx")));
        }

        [Fact]
        public void A_presentation_naming_a_slide_past_its_end_is_rejected_with_every_broken_slide()
        {
            var dataSets = new DataSets();
            var component = Component(null);
            component.PageCommandType = PageCommandTypes.ByPresentation;
            component.FileToUse = Presentation("Guidance:1;4;1", "Guidance:2;1;6");
            dataSets.AllComponents.Add(component);
            var logic = new LogicConsumer(dataSets, Configuration.Object, Published, Translation, Logging(), null, null, null);

            logic.ExtractPowerPoint(component.BuildableComponentsId, "SN-3", AppName);

            Assert.Empty(component.PageCommands);
            Assert.Contains("On Page 1: the slide with number 4 on IO does not exist", Errors.Single().Message);
            Assert.Contains("On Page 2: the slide with number 6 on NIO does not exist", Errors.Single().Message);
        }
    }
}
