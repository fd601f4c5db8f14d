using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Smart.WebApi.Infrastructure.Authentication;
using Norlerex.Smart.WebApi.Infrastructure.Configuration.Ast;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Nodes.Folder;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Backup.Services;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ProcessData;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.Settings;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.ScrewdrivingSequence;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model.SystemOverview;
using Newtonsoft.Json;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast;

public class AstDevice : IOpcArrayItem
{
    private Ast12Config Ast12Config;
    private Ast12NullableAuthentificationProvider AuthenticationProvider;

    private SmartConfigurationService Configuration;
    private readonly JsonSerializerSettings SerializerSettings;

    public AstDevice(int id, IHttpClient httpClient, JsonSerializerSettings serializerSettings)
    {
        // This is assigned before SetIdPropertiesAndServices because that method passes
        // SerializerSettings to ScrewdrivingSequence; assigning it afterwards would hand over
        // null.
        SerializerSettings = serializerSettings;
        SetIdPropertiesAndServices(id, httpClient);
    }

    public AstDevice(int id, AstType astType, string ipAddress, string username, string password, IHttpClient httpClient, JsonSerializerSettings serializerSettings)
    {
        SerializerSettings = serializerSettings;
        SetIdPropertiesAndServices(id, httpClient);
        Configure(astType, ipAddress, username, password);
    }

    public int Id { get; private set; }
    public AstType AstType { get; private set; }
    public string IpAddress { get; private set; }
    public AstDeviceSettings Settings { get; private set; }
    public BackupServiceSmart Backup { get; private set; }
    public ScrewdrivingSequenceServiceSmart ScrewdrivingSequence { get; private set; }
    public AstDeviceProcessData ProcessData { get; private set; }
    public AstDeviceSystemOverview SystemOverview { get; private set; }

    public void Configure(AstType astType, string ipAddress, string username, string password)
    {
        AstType = astType;
        IpAddress = ipAddress;
        // Credentials and address go into the shared provider and config first, and ChangeSettings
        // on the configuration service runs last, when Ast12Config already holds the new address.
        AuthenticationProvider.ChangeUserNameAndPassword(username, password);
        Ast12Config.ChangeIpAddress(ipAddress);
        Configuration.ChangeSettings();
    }

    private void SetIdPropertiesAndServices(int id, IHttpClient httpClient)
    {
        Id = id;

        // Ast12 config for IP address, Username and Password
        AuthenticationProvider = new Ast12NullableAuthentificationProvider(null, null);
        // Both gateways wrap the same provider, so a credential change made through Configure
        // reaches reads and writes alike.
        var readGateway = new ReadableApiGateway(httpClient, AuthenticationProvider);
        var readWriteGateway = new ReadWriteApiGateway(httpClient, AuthenticationProvider);
        Ast12Config = new Ast12Config("0.0.0.0");

        // Config
        Configuration = new SmartConfigurationService(Ast12Config);

        // Settings
        Settings = new AstDeviceSettings(readGateway, readWriteGateway, Configuration);
        // Backup and ProcessData also receive the raw HTTP client in addition to a gateway.
        Backup = new BackupServiceSmart(readWriteGateway, Configuration, httpClient);
        ScrewdrivingSequence = new ScrewdrivingSequenceServiceSmart(readGateway, readWriteGateway, Configuration, SerializerSettings);

        // ProcessData
        ProcessData = new AstDeviceProcessData(readGateway, Configuration, httpClient);

        // Configuration SystemOverview
        SystemOverview = new AstDeviceSystemOverview(readGateway, Configuration);
    }
}
