using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.CustomAttributes;
using Norlerex.Domain.OpcUa.Client;
using Norlerex.Domain.OpcUa.NodeCreator;
using Norlerex.Domain.OpcUa.NodeCreator.Utensils;
using Norlerex.Domain.OpcUa.NodeManager;
using Norlerex.Domain.OpcUa.Server;
using Norlerex.Domain.OpcUa.Server.Model;
using Norlerex.Domain.OpcUa.Tests.Services;
using Norlerex.NodeProvider.Logic;
using Norlerex.NodeProvider.Logic.ParameterHandlers;
using Norlerex.NodeProvider.NodeGenerator;
using Opc.UaFx;
using Xunit;

namespace Norlerex.Domain.OpcUa.Tests.Services
{
    public class Counter
    {
        public int Value { get; set; }
        public string Label { get; set; }
    }

    [ApiPath("settings/counter")]
    public interface ICounterService
    {
        [ApiMethod(ApiMethod.Get)] Task<Counter> GetCounter();
        [ApiMethod(ApiMethod.Post)] Task SetCounter(Counter counter);
        [ApiMethod(ApiMethod.Post)] Task<int> Add(int first, int second);
    }

    public class CounterService : ICounterService
    {
        public static Counter Stored = new Counter { Value = 1, Label = "one" };
        public Task<Counter> GetCounter() => Task.FromResult(new Counter { Value = Stored.Value, Label = Stored.Label });
        public Task SetCounter(Counter counter) { Stored = counter; return Task.CompletedTask; }
        public Task<int> Add(int first, int second) => Task.FromResult(first + second);
    }

    public class Reading
    {
        public string Name { get; set; }
        public int[] Values { get; set; }
    }

    [ApiPath("settings/reading")]
    public interface IReadingService
    {
        [ApiMethod(ApiMethod.Get)] Task<Reading> GetReading();
        [ApiMethod(ApiMethod.Post)] Task SetReading(Reading reading);
        [ApiMethod(ApiMethod.Post)] Task Clear();
    }

    public class ReadingService : IReadingService
    {
        public static Reading Stored = new Reading { Name = "first", Values = new[] { 1, 2 } };
        public Task<Reading> GetReading() => Task.FromResult(new Reading { Name = Stored.Name, Values = Stored.Values });
        public Task SetReading(Reading reading) { Stored = reading; return Task.CompletedTask; }
        public Task Clear() { Stored = new Reading { Name = "cleared", Values = new int[0] }; return Task.CompletedTask; }
    }

    public class Gauge
    {
        public int Limit { get; set; }
    }

    public class Station
    {
        public string Name { get; set; }
        public Gauge Gauge { get; set; }
    }

    [ApiPath("settings/station")]
    public interface IStationService
    {
        [ApiMethod(ApiMethod.Get)] Task<Station> GetStation();
        [ApiMethod(ApiMethod.Post)] Task SetStation(Station station);
    }

    public class StationService : IStationService
    {
        public static Station Stored = new Station { Name = "press", Gauge = new Gauge { Limit = 1 } };
        public Task<Station> GetStation() => Task.FromResult(new Station { Name = Stored.Name, Gauge = new Gauge { Limit = Stored.Gauge.Limit } });
        public Task SetStation(Station station) { Stored = station; return Task.CompletedTask; }
    }
}

namespace Norlerex.Domain.OpcUa.Tests
{
    public class DeviceNodeTests
    {
        private const string Folder = "ns=2;s=Devices/Dev1/settings/counter/";

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The server with the device node manager, fed by the node provider, as its callers join them.</summary>
        private static DefaultOpcUaServer StartServer(int port)
        {
            var provider = new NodeProvider.NodeProvider(new NodeGenerator(new FunctionHandler(new ReturnParameterHandler(), new InputParameterHandler())));
            provider.Parse(typeof(ICounterService).Assembly.GetName().Name, typeof(ICounterService).Namespace);
            var manager = new DefaultNodeManager(provider, new OpcNodeCreator(new DataTypeNodeCreator(), new NodeCreationHelper()))
            {
                RegisterServiceProviderForDevice = _ =>
                {
                    var services = new ServiceCollection();
                    services.AddSingleton<IServiceCollection>(services);
                    services.AddSingleton(new JsonSerializerSettings());
                    return services.BuildServiceProvider();
                }
            };
            var server = new DefaultOpcUaServer(new[] { manager });
            server.ChangeGeneralSettings(new OpcUaServerGeneralSettings { IpAddressOrHostname = "127.0.0.1", Port = port, AutoStart = true });
            return server;
        }

        [Fact]
        public void Created_device_serves_its_service_as_variable_and_method_nodes()
        {
            var port = FreePort();
            var server = StartServer(port);
            var client = new DefaultOpcUaClient();
            try
            {
                client.StartClient($"opc.tcp://127.0.0.1:{port}", new OpcUaServerSecuritySettings());
                var created = client.CallMethod("ns=2;s=Devices", "ns=2;s=Devices/CreateDevice", new object[] { "Dev1", new object[0] });
                Assert.Equal(true, created[0]);

                var counter = (JObject)client.ReadNodeValue(Folder + "Counter").Value;
                Assert.Equal("one", (string)counter["Label"]);

                client.WriteNodeValue(Folder + "Counter/Value", 42);
                Assert.Equal(42, CounterService.Stored.Value);
                Assert.Equal("one", CounterService.Stored.Label);

                Assert.Equal(5L, client.CallMethod(Folder, Folder + "Add", new object[] { 2, 3 })[0]);
            }
            finally
            {
                client.StopClient();
                server.Stop();
            }
        }

        [Fact]
        public void Array_property_is_read_a_json_root_write_is_stored_and_a_call_without_arguments_is_a_method()
        {
            const string readingFolder = "ns=2;s=Devices/Dev1/settings/reading/";
            var port = FreePort();
            var server = StartServer(port);
            var client = new DefaultOpcUaClient();
            try
            {
                client.StartClient($"opc.tcp://127.0.0.1:{port}", new OpcUaServerSecuritySettings());
                client.CallMethod("ns=2;s=Devices", "ns=2;s=Devices/CreateDevice", new object[] { "Dev1", new object[0] });

                var values = client.ReadNodeValue(readingFolder + "Reading/Values.Array");
                Assert.Equal(OpcStatusCode.Good, values.Status.Code);
                Assert.Equal(new[] { 1, 2 }, ((JArray)values.Value).ToObject<int[]>());

                var written = client.WriteNodeValue(readingFolder + "Reading", "{\"Name\":\"second\",\"Values\":[3,4,5]}");
                Assert.Equal(OpcStatusCode.Good, written.Code);
                Assert.Equal("second", ReadingService.Stored.Name);
                Assert.Equal(new[] { 3, 4, 5 }, ReadingService.Stored.Values);

                client.CallMethod(readingFolder, readingFolder + "Clear", new object[0]);
                Assert.Equal("cleared", ReadingService.Stored.Name);
            }
            finally
            {
                client.StopClient();
                server.Stop();
            }
        }

        [Fact]
        public void Write_to_a_property_of_a_nested_object_reaches_the_roots_write_function()
        {
            const string stationFolder = "ns=2;s=Devices/Dev1/settings/station/";
            var port = FreePort();
            var server = StartServer(port);
            var client = new DefaultOpcUaClient();
            try
            {
                client.StartClient($"opc.tcp://127.0.0.1:{port}", new OpcUaServerSecuritySettings());
                client.CallMethod("ns=2;s=Devices", "ns=2;s=Devices/CreateDevice", new object[] { "Dev1", new object[0] });

                var written = client.WriteNodeValue(stationFolder + "Station/Gauge/Limit", 7);
                Assert.Equal(OpcStatusCode.Good, written.Code);
                Assert.Equal(7, StationService.Stored.Gauge.Limit);
                Assert.Equal("press", StationService.Stored.Name);
            }
            finally
            {
                client.StopClient();
                server.Stop();
            }
        }

        [Fact]
        public void Credentials_setting_refuses_anonymous_clients_and_admits_the_procedure_user()
        {
            var port = FreePort();
            var server = StartServer(port);
            var security = new OpcUaServerSecuritySettings();
            security.General.SecurityMode = OpcSecurityMode.None;
            security.Authentication.AuthenticationMode = AuthenticationMode.ByCredentials;
            security.Authentication.ProcedureUserCredential = new UserCredential { Username = "operator", Password = "pw" };
            server.ChangeSecuritySettings(security);
            try
            {
                Assert.ThrowsAny<Exception>(() => new DefaultOpcUaClient().StartClient($"opc.tcp://127.0.0.1:{port}", new OpcUaServerSecuritySettings()));

                var client = new DefaultOpcUaClient();
                client.StartClient($"opc.tcp://127.0.0.1:{port}", security);
                Assert.True(client.IsConnected);
                client.StopClient();
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void Certificate_setting_with_an_unreadable_certificate_leaves_anonymous_clients_refused()
        {
            var port = FreePort();
            var server = StartServer(port);
            var security = new OpcUaServerSecuritySettings();
            security.General.SecurityMode = OpcSecurityMode.None;
            security.Authentication.AuthenticationMode = AuthenticationMode.ByCertificate;
            security.Authentication.UserCertificate = Convert.ToBase64String(new byte[] { 1, 2, 3 });
            Assert.ThrowsAny<Exception>(() => server.ChangeSecuritySettings(security));
            server.Start();
            try
            {
                Assert.ThrowsAny<Exception>(() => new DefaultOpcUaClient().StartClient($"opc.tcp://127.0.0.1:{port}", new OpcUaServerSecuritySettings()));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
