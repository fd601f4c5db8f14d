using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO.Abstractions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Backup;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Leerlaufstromabgleich;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.Restart;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage;
using Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.LatestFinalValueObject;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.Fieldbus;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.ADSHttp.AST12.XP.Internal;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.Infrastructure;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.DCON.Common.Infrastructure;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// Device description of the AST12 controller: its data objects are the MEF parts of this
    /// assembly, working on the controller's REST API (port 8081) with the credentials of the
    /// create request.
    /// </summary>
    public class AST12Device : ASTDevice, IAuthentificationProvider
    {
        private string UserName;
        private SecureString Password;

        public AST12Device(string ip, string userName, SecureString password, uint slot) : base(ip)
        {
            UserName = userName;
            Password = password;
            IHttpClient http = new DefaultHttpClient(new HttpClient());
            IFileSystem fileSystem = new System.IO.Abstractions.FileSystem();
            var read = new ReadableApiGateway(http, this);
            var write = new ReadWriteApiGateway(http, this);
            var file = new FileApiGateway(http, this);
            var config = new ConfigurationService(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                ["Data:ApiBaseUrl"] = $"http://{ip}:8081/api/v1.0/", ["Data:ServerBasePath"] = $"http://{ip}:8081/", ["Data:ApiVersionUrl"] = "/api/v1.0/"
            }).Build());
            var backup = new BackupService(file, write, read, config);
            var dateTime = new DateTimeSettingsService(read, write, config);
            var systemDataService = new SystemDataService(read, config);
            var leerlauf = new LeerlaufstromabgleichService(write, read, config);

            var container = new CompositionContainer(new AssemblyCatalog(typeof(AST12Device).Assembly));
            var batch = new CompositionBatch();
            batch.AddExportedValue(this);
            batch.AddExportedValue(ip);
            batch.AddExportedValue(http);
            batch.AddExportedValue(fileSystem);
            batch.AddExportedValue<IBackupService>(backup);
            batch.AddExportedValue<IDateTimeSettingsService>(dateTime);
            batch.AddExportedValue<IGeneralSettingsService>(new GeneralSettingsService(read, write, config));
            batch.AddExportedValue<IScrewdrivingSequencesService>(new ScrewdrivingSequencesService(read, write, config, new AvailableModulesProvider()));
            batch.AddExportedValue<ILatestFinalValueObjectService>(new LatestFinalValueObjectService(read, config));
            batch.AddExportedValue<ISystemImageService>(new SystemImageService(file, write, read, config));
            container.Compose(batch);

            licenceReader = container.GetExportedValue<IASTLicenceReader>() as ASTLicenceReader;
            progData = container.GetExportedValue<IASTProgData>() as ASTProgData;
            actualData = container.GetExportedValue<IASTActualData>() as ASTActualData;
            GeneralSettings = container.GetExportedValue<IASTGeneralSettings>() as ASTGeneralSettings;
            deleteAllScrewProgs = container.GetExportedValue<IASTDeleteAllScrewProgs>() as ASTCommon.XP.AST10.AST10DeleteAllScrewProgs;
            GetProgramInfo = container.GetExportedValue<IASTGetProgramInfo>() as ASTCommon.XP.Functions.ProgramInfo.ASTGetProgramInfo;
            GetProgramInfoEx = container.GetExportedValue<IASTGetProgramInfoEx>() as ASTCommon.XP.Functions.ProgramInfo.ASTGetProgramInfoEx;
            backupScrewProgs = container.GetExportedValue<IASTBackupScrewProgs>() as ASTBackupScrewProgs;
            backupSysSettings = container.GetExportedValue<IASTBackupSysSettings>() as ASTBackupSysSettings;
            curveData = container.GetExportedValue<IASTCurveData>() as ASTCurveData;
            readtimeData = container.GetExportedValue<IASTReadTimeData>() as ASTReadTimeData;
            createSystemImage = container.GetExportedValue<IASTCreateSystemImage>() as ASTCreateSystemImage;
            Authenticate = container.GetExportedValue<IASTAuthenticate>() as ASTAuthenticate;

            settimeData = new Ast12SetTimeData(dateTime);
            versionData = new Ast12VersionData(systemDataService);
            systemData = new Ast12SystemData(systemDataService);
            toolData = new Ast12ToolData(new ToolDataService(read, write, config));
            toolState = new Ast12ToolState(slot, new ToolStateService(read, config));
            restoreScrewProgs = new Ast12RestoreScrewdrivingProgs(backup, fileSystem);
            RestoreSettings = new Ast12RestoreSettings(new DefaultSettingsService(write, config), backup, fileSystem);
            RestartDevice = new Ast12RestartDevice(new RestartService(write, config));
            fieldbusSettings = new AST12FieldBusSetting(new FieldbusSettingsService(read, write, config), new FieldbusStatusService(read, write, config));
            NoLoadCurrentAdjustment = new AST12NoLoadCurrentAdjustment(config, leerlauf, new WebSocketAdapter(userName, password));
            // The AST12 readers take a number as the position of an entry in the controller's list (at most 50).
            VersionParams = ToolParams = SystemParams = Enumerable.Range(1, 50).Select(i => i.ToString()).ToArray();
        }

        /// <summary>Takes new credentials for all later requests.</summary>
        public void ReAuthenticate(string userName, SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        public AuthenticationHeaderValue GetAuthentification() =>
            new BasicAuthProvider(UserName, Identity.Plain(Password)).GetAuthentification();
    }
}
