extern alias MQTTnet5;
using Newtonsoft.Json.Linq;
using Opc.UaFx.Client;
using TighteningControllerStandIn;

namespace Norlerex.Smart.WebApi.Tests;

/// <summary>
/// Method nodes of each category, called by an OPC UA client through the Opc.UaFx stand-in.
/// </summary>
[Collection("WebApi")]
public sealed class OpcMethodNodeTests : IDisposable
{
    private readonly SmartWebApiHost Api;
    private readonly OpcClient Opc;

    public OpcMethodNodeTests(SmartWebApiHost api)
    {
        Api = api;
        Opc = new OpcClient($"opc.tcp://127.0.0.1:{api.OpcPort}");
        Api.Client.PostAsync("procedure/opcuaserver/start", null).Wait();
        Opc.Connect();
    }

    public void Dispose() => Opc.Dispose();

    private JObject Call(string owner, string method, params object[] arguments)
    {
        var path = "ns=2;s=NORLEREX Smart/" + owner;
        return (JObject)Opc.CallMethod(path, path + "/" + method, arguments)[0];
    }

    private static JToken Result(JObject answer)
    {
        Assert.True((bool)answer["IsOk"], (string)answer["ResultDetails"]?["ResultDescription"]);
        return answer["Result"];
    }

    [Fact]
    public void UtilityNodesConvertStringsAndBytes()
    {
        Assert.Equal("ABC", (string)Result(Call("Utilities/StringOperations", "ToUpper", "abc")));
        Assert.Equal("01FF", (string)Result(Call("Utilities/ByteArrayOperations", "ConvertToHexString", new byte[] { 1, 255 })));
    }

    [Fact]
    public void AnArrayResultReachesTheClient()
    {
        Assert.Equal(new[] { "a", "b", "c" }, Result(Call("Utilities/StringOperations", "Split", "a;b;c", ";")).ToObject<string[]>());
    }

    [Fact]
    public void AFailingCallAfterASucceedingOneReturnsNoResult()
    {
        Assert.Equal("bc", (string)Result(Call("Utilities/StringOperations", "Substring", "abc", 1)));
        var failed = Call("Utilities/StringOperations", "Substring", "abc", 5);
        Assert.False((bool)failed["IsOk"]);
        Assert.Equal(JTokenType.Null, failed["Result"]!.Type);
    }

    [Fact]
    public void NetworkToolsReachAnOpenPort_AndFailOnAClosedOne()
    {
        var port = Api.Client.BaseAddress!.Port;
        Assert.True((bool)Result(Call("Network/Tools", "IsReachable", "127.0.0.1", port, 1000)));
        Assert.False((bool)Call("Network/Tools", "IsReachable", "127.0.0.1", 1, 1000)["IsOk"]);
    }

    [Fact]
    public void RestClientNodeGetsFromAnHttpServer()
    {
        var client = "Network/HTTP/REST/ActiveClients/0";
        Result(Call(client, "Configure", "http://127.0.0.1", Api.Client.BaseAddress!.Port, 2000, 0, "", "", "", false, 0, "application/json"));
        var answer = Result(Call(client, "Get", "/api/v1.0/internal/availablelanguages"));
        Assert.Contains("Deutsch", answer.ToString());
    }

    [Fact]
    public async Task MqttClientNodePublishesToABroker_AndRefusesToStartUnconfigured()
    {
        var brokerPort = SmartWebApiHost.FreePort();
        var options = new MQTTnet5::MQTTnet.Server.MqttServerOptionsBuilder().WithDefaultEndpoint().WithDefaultEndpointBoundIPAddress(System.Net.IPAddress.Loopback).WithDefaultEndpointPort(brokerPort).Build();
        using var broker = new MQTTnet5::MQTTnet.Server.MqttServerFactory().CreateMqttServer(options);
        var published = new TaskCompletionSource<string>();
        broker.InterceptingPublishAsync += e => { published.TrySetResult(e.ApplicationMessage.Topic + "=" + System.Text.Encoding.UTF8.GetString(System.Buffers.BuffersExtensions.ToArray(e.ApplicationMessage.Payload))); return Task.CompletedTask; };
        await broker.StartAsync();

        var client = "Network/MQTT/ActiveClients/0";
        Assert.False((bool)Call(client, "StartDefaultWithoutWillMessage", "smart-test", false, false)["IsOk"]);
        Result(Call(client, "Configure", "127.0.0.1", brokerPort, "", "", false, false, 2000));
        Result(Call(client, "StartDefaultWithoutWillMessage", "smart-test", false, false));
        try
        {
            Result(Call(client, "PublishString", "smart/test", "hello", 1, false));
            Assert.Equal("smart/test=hello", await published.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            Result(Call(client, "Stop"));
            await broker.StopAsync(new MQTTnet5::MQTTnet.Server.MqttServerStopOptions());
        }
    }

    [Fact]
    public void TcpClientNodeSendsOnlyTheGivenText()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var client = "Network/TCP/IP/ActiveClients/3";
        try
        {
            Result(Call(client, "Configure", "127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, 2000));
            Result(Call(client, "Connect"));
            using var peer = listener.AcceptTcpClient();
            peer.ReceiveTimeout = 5000;
            Assert.True((bool)Opc.ReadNode("ns=2;s=NORLEREX Smart/" + client + "/IsConnected").Value);
            Result(Call(client, "SendString", "hello"));

            var received = new List<byte>();
            var buffer = new byte[64];
            while (!System.Text.Encoding.ASCII.GetString(received.ToArray()).EndsWith("hello"))
                received.AddRange(buffer.Take(peer.GetStream().Read(buffer, 0, buffer.Length)));
            Assert.Equal("hello", System.Text.Encoding.ASCII.GetString(received.ToArray()));
        }
        finally
        {
            Call(client, "Disconnect");
            listener.Stop();
        }
    }

    [Fact]
    public void LocalNodesCreateDirectoriesAndReadAndWriteExcelFiles()
    {
        var folder = Path.Combine(Path.GetTempPath(), "smart-opc-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        try
        {
            Result(Call("Local/FileAndDirectoryAccess/DirectoryAccess", "CreateDirectory", Path.Combine(folder, "sub")));
            Assert.Equal(1, (int)Result(Call("Local/FileAndDirectoryAccess/DirectoryAccess", "GetDirectoriesCount", folder)));
            Assert.True((int)Result(Call("Local/DriveManagement", "GetDrivesCount")) > 0);

            var excel = "Local/FileAndDirectoryAccess/Excel";
            var workbook = Path.Combine(folder, "book.xlsx");
            Result(Call(excel, "CreateNewExcelWorksheet", workbook, "Results"));
            Result(Call(excel, "WriteValuesToRow", workbook, "Results", 2, 1, new[] { "a", "b", "c" }));
            Assert.Equal("b", (string)Result(Call(excel, "ReadValueFromExcel", workbook, "Results", 2, 2)));
            Assert.Equal("a;b;c", (string)Result(Call(excel, "ReadAllUsedCellsFromRow", workbook, "Results", 2, ";")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void AstDeviceIsAddedAndRemoved_AndAnUnknownOneIsNotRemoved()
    {
        var id = (int)Result(Call("Devices/NORLEREX/AST", "AddUnparameterizedDevice"));
        Assert.Equal(id, (int)Result(Call("Devices/NORLEREX/AST", "RemoveDevice", id)));
        Assert.False((bool)Call("Devices/NORLEREX/AST", "RemoveDevice", id)["IsOk"]);
    }

    [Fact]
    public void OpenProtocolDeviceCommandsTheControllerAndReceivesItsResult()
    {
        using var controller = new TighteningController(0);
        var device = "Devices/General/OpenProtocol/OpenProtocolDevices/0";
        Result(Call(device, "Connect", "127.0.0.1", controller.Port, 2, false, 1));
        try
        {
            Assert.False((bool)Call(device, "Connect", "127.0.0.1", controller.Port, 2, false, 1)["IsOk"]);
            Assert.True(controller.Subscribed);
            Result(Call(device, "SetTighteningProgram", 7));
            Result(Call(device, "DisableTool"));
            Assert.Equal(7, controller.ParameterSet);
            Assert.False(controller.ToolEnabled);

            controller.SendTighteningResult(12.34m, 180, true);
            JToken latest = null;
            for (var i = 0; i < 50 && (latest == null || latest.Type == JTokenType.Null); i++, Thread.Sleep(100))
                latest = Result(Call(device, "GetLatestTighteningResult"));
            Assert.Equal(12.34, (double)latest!["Torque"], 3);
            Assert.Equal(180, (int)latest["Angle"]);
        }
        finally
        {
            Result(Call(device, "Disconnect"));
        }
        Assert.False(controller.Subscribed);
    }
}
