using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AstControllerStandIn;
using Norlerex.Ast.Communication.FinalResults;
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider;
using Norlerex.Ast.Communication.FinalResults.DownloadPathProvider.Implementations;
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Ast.Communication.HardwareDetection.Default;
using Norlerex.Ast.Communication.Infrastructure.DownloadService;
using Norlerex.Ast.Communication.Measurement;
using Norlerex.Ast.Communication.Measurement.Algorithms;
using Norlerex.Ast.Communication.ScrewdrivingSequence;
using Norlerex.Ast.Communication.ScrewdrivingSequence.Implementations;
using Norlerex.Ast.Communication.Settings;
using Norlerex.Ast.Communication.Settings.Algorithms;
using Norlerex.Ast.Communication.SystemInformation;
using Norlerex.Ast.Communication.SystemInformation.Algorithms;
using Norlerex.Ast.Communication.SystemMessages;
using Norlerex.Domain.Models.Topics.DeviceInformations;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;
using Xunit;

namespace Norlerex.Ast.Communication.Tests
{
    /// <summary>The services built as the operator guidance builds them, against the controller stand-in.</summary>
    public class AstServicesTests
    {
        private static readonly CancellationToken None = CancellationToken.None;
        private static readonly IDownloadService Download = new DefaultDownloadService();
        private static readonly IHardwareDetectionService Detection = new AstHardwareDetectionService(Download);
        private static readonly byte[] Curve = { 1, 2, 3, 4, 5 };

        [Fact]
        public async Task Hardware_type_is_read_from_the_start_page_title()
        {
            using var ast = new AstController("AST40");
            Assert.Equal(HardwareType.Ast40, await Detection.DetectHardwareTypeAsync(ast.Address, None));
        }

        [Theory]
        [InlineData("AST5", "/mnt/mmc/curvedata/graph.bin", "graph.bin")]
        [InlineData("AST11", "/mnt/mmc/curvedata/c7.bin", "graph.bin|c7.bin")]
        [InlineData("AST40", "/norlerex/curvedata/c7.bin", "graph.bin|c7.bin")]
        [InlineData("AST12", "/processdata/measurements/c7.bin", "c7.bin")]
        public async Task Measurements_are_listed_and_the_last_one_downloaded(string platform, string path, string listed)
        {
            // AST12 lists its measurements through its REST port, which the client fixes at 8081.
            using var ast = platform == "AST12" ? new AstController(platform, 0, 8081) : new AstController(platform);
            ast.PutFile(path, Curve);
            var service = new AstMeasurementService(Detection, new AlgorithmForDownload());

            var measurements = (await service.AvailableMeasurements(ast.Address, None)).Measurements;

            Assert.Equal(listed, string.Join("|", measurements.Select(m => m.DisplayName)));
            Assert.Equal(Curve, await service.DownloadMeasurement(ast.Address, measurements.Last(), None));
        }

        [Fact]
        public async Task A_curve_the_controller_answers_with_its_error_page_is_not_found()
        {
            using var ast = new AstController("AST40");
            ast.PutFile("/norlerex/curvedata/c7.bin", Curve);
            var service = new AstMeasurementService(Detection, new AlgorithmForDownload());
            var graph = (await service.AvailableMeasurements(ast.Address, None)).Measurements.First();

            await Assert.ThrowsAsync<FileNotFoundException>(() => service.DownloadMeasurement(ast.Address, graph, None));
        }

        [Theory]
        [InlineData("AST11", "/mnt/mmc/finaldata/1.csv", "Ncm", "250")]
        [InlineData("AST40", "/norlerex/finaldata/1.csv", "Nm", "2.5")]
        public async Task Final_results_are_read_from_each_listed_file(string platform, string path, string unit, string torque)
        {
            using var ast = new AstController(platform);
            ast.PutFile(path, Encoding.UTF8.GetBytes(
                "Date,Time,Program,Status,Duration,#006_Step1,#010_Torque,#014_Angle,#033_Step,#037_Torque,#041_Angle,#042_Unit\n" +
                $"14.12.2021,08:05:30,3,0,1.25,1,{torque},360,0,0,0,{unit}\n" +
                $"14.12.2021,08:06:00,3,5,0.5,1,{torque},30,0,{torque},90,{unit}\n"));

            var results = await new DefaultFinalResultService(Detection, Download).GetAsync("http://" + ast.Address, None);

            Assert.Equal(2, results.Count);
            Assert.Equal((FinalResultProcessState.Io, 2.5m, 360m, 3, 1250m, new DateTime(2021, 12, 14, 8, 5, 30)),
                (results[0].ProcessState, results[0].Torque, results[0].Angle, results[0].ExecutedProgram.ProgramNumber, results[0].ProcessTime, results[0].StartedExecutingAt));
            Assert.Equal((FinalResultProcessState.Nio, 2.5m, 90m), (results[1].ProcessState, results[1].Torque, results[1].Angle));
        }

        [Fact]
        public async Task Ast40_deletes_its_programs_and_final_values_and_restores_a_backup_other_platforms_refuse()
        {
            using var ast = new AstController("AST40");
            ast.PutFile("/norlerex/programs/1.prg", Curve);
            ast.PutFile("/norlerex/finaldata/1.csv", Curve);
            var service = new AstScrewdrivingSequenceService(Detection, new AlgorithmForSequences());

            Assert.True(await service.DeleteAllSequences(ast.Address, None));
            Assert.Empty(ast.Files);
            Assert.True(await service.UploadBackup(ast.Address, Curve, None));
            Assert.Equal(Curve, ast.Files["/norlerex/programs/backup.tar.gz"].Data);

            using var ast11 = new AstController("AST11");
            ast11.PutFile("/mnt/mmc/programs/1.prg", Curve);
            Assert.False(await service.DeleteAllSequences(ast11.Address, None));
            Assert.Single(ast11.Files);
        }

        [Theory]
        [InlineData("AST5")]
        [InlineData("AST11")]
        public async Task The_program_number_is_posted_back_with_the_other_settings_kept(string platform)
        {
            using var ast = new AstController(platform);
            var service = new AstSettingsService(Detection, new AlgorithmForSendingSettings());

            Assert.True(await service.CanChangeScrewdrivingProgram(ast.Address, None));
            Assert.True(await service.SetScrewDrivingProgramAsync(ast.Address, 7, None, new Dictionary<string, string> { ["toolenable"] = "1" }));

            Assert.Equal(("7", "127", "1", "100", "1"),
                (ast.Settings["pchoice"], ast.Settings["pos1"], ast.Settings["language"], ast.Settings["WZ_Kalibrierwert"], ast.Settings["toolenable"]));
        }

        [Fact]
        public async Task Ast40_cannot_change_the_program_through_settings()
        {
            using var ast = new AstController("AST40");
            var service = new AstSettingsService(Detection, new AlgorithmForSendingSettings());

            Assert.False(await service.CanChangeScrewdrivingProgram(ast.Address, None));
            Assert.False(await service.SetScrewDrivingProgramAsync(ast.Address, 7, None, null));
            Assert.Equal("1", ast.Settings["pchoice"]);
        }

        [Theory]
        [InlineData("AST11", KnownDeviceType.Ast11)]
        [InlineData("AST40", KnownDeviceType.Ast40)]
        public async Task System_information_is_read_from_the_platforms_system_page(string platform, KnownDeviceType type)
        {
            using var ast = new AstController(platform) { SerialNumber = "SN4711", SoftwareVersion = "V2.3.1" };
            var service = new AstSystemInformationService(Detection, new AlgorithmForDownloadSystemInformation());

            Assert.Equal("SN4711", await service.SerialNumber(ast.Address, None));
            Assert.Equal("V2.3.1", await service.SoftwareVersion(ast.Address, None));
            var data = await service.GetSystemData("http://" + ast.Address, None);
            Assert.Equal((type, "127.0.0.1", "SN4711", "V2.3.1"), (data.DeviceType, data.IpAdress, data.SerialNumber, data.SoftwareVersion));
        }

        [Fact]
        public async Task System_messages_are_read_on_ast40_and_not_supported_elsewhere()
        {
            using var ast = new AstController("AST40");
            ast.Messages.Add(new StoredMessage { Time = new DateTime(2024, 1, 2, 10, 0, 0), Text = "Motor overtemperature", Code = 17 });
            ast.Messages.Add(new StoredMessage { Time = new DateTime(2024, 1, 3, 11, 30, 5), Text = "Tool changed", Code = 204 });
            var service = new DefaultSystemMessageService(Detection, Download);

            var messages = await service.GetAsync("http://" + ast.Address, None);

            Assert.Equal(new[] { (17, new DateTime(2024, 1, 2, 10, 0, 0)), (204, new DateTime(2024, 1, 3, 11, 30, 5)) },
                messages.Select(m => (m.MessageCode, m.OccuredOn)));
            using var ast11 = new AstController("AST11");
            await Assert.ThrowsAsync<NotSupportedException>(() => service.GetAsync("http://" + ast11.Address, None));
        }

        [Fact]
        public async Task A_system_message_without_text_is_read_with_the_others()
        {
            using var ast = new AstController("AST40");
            ast.Messages.Add(new StoredMessage { Time = new DateTime(2024, 1, 2, 10, 0, 0), Text = "", Code = 5 });
            ast.Messages.Add(new StoredMessage { Time = new DateTime(2024, 1, 3, 11, 30, 5), Text = "Tool changed", Code = 204 });

            var messages = await new DefaultSystemMessageService(Detection, Download).GetAsync("http://" + ast.Address, None);

            Assert.Equal(new[] { 5, 204 }, messages.Select(m => m.MessageCode));
        }

        [Theory]
        [InlineData(typeof(DownloadPathProviderAst11), "<a class=\"download\" href=\"../cgi-bin/cgiread?site=13&dlfile=/mnt/mmc/finaldata/1.csv\">1.csv (05-10-2012)</a>")]
        [InlineData(typeof(DownloadPathProviderAst40), "<a class=\"download\" href=\"../cgi-bin/cgiread?site=fvalues&dlfile=/norlerex/finaldata/1.csv\">1.csv (05-10-2012)</a>")]
        public void Final_result_files_are_dated_day_first_under_a_month_first_culture(Type providerType, string listing)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var provider = (IDownloadPathProvider)Activator.CreateInstance(providerType);

                Assert.Equal(new DateTime(2012, 10, 5), provider.GetPathsWithDates("http://127.0.0.1/", listing).Values.Single());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public async Task Files_come_from_the_controller_or_from_a_local_path()
        {
            using var ast = new AstController("AST40");
            ast.PutFile("/norlerex/curvedata/c7.bin", Curve);
            var local = Path.GetTempFileName();
            File.WriteAllBytes(local, Curve);

            Assert.Equal(Curve, await Download.DownloadFileAsync($"http://{ast.Address}/cgi-bin/cgiread?site=12&dlfile=/norlerex/curvedata/c7.bin", None));
            Assert.Equal(Curve, await Download.DownloadFileAsync(new Uri(local).ToString(), None));
            Assert.Contains("<title>AST40</title>", await Download.DownloadSiteAsync($"http://{ast.Address}/", None, 4));
            File.Delete(local);
        }
    }
}
