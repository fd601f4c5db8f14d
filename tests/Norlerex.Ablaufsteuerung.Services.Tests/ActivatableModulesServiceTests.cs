using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model;
using Norlerex.Ablaufsteuerung.Services.Hardware.ScrewdrivingSequence.Model.Enums;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Exceptions;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Xunit;

namespace Norlerex.Ablaufsteuerung.Services.Tests
{
    /// <summary>The controller's module endpoints, answered from a table on 127.0.0.1.</summary>
    public sealed class ControllerEndpoint : IDisposable
    {
        private readonly HttpListener Listener = new HttpListener();

        public ControllerEndpoint(Dictionary<string, string> modules)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUrl = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/api/";
            probe.Stop();
            Listener.Prefixes.Add(BaseUrl);
            Listener.Start();
            Task.Run(async () =>
            {
                while (Listener.IsListening)
                {
                    var context = await Listener.GetContextAsync();
                    var found = modules.TryGetValue(context.Request.Url.Segments[^1], out var body);
                    context.Response.StatusCode = found ? 200 : 404;
                    context.Response.ContentType = "application/json";
                    var bytes = Encoding.UTF8.GetBytes(found ? body : "{\"Description\":\"unknown module\"}");
                    await context.Response.OutputStream.WriteAsync(bytes);
                    context.Response.Close();
                }
            });
        }

        public string BaseUrl { get; }

        private ConfigurationService Configuration() => new ConfigurationService(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
        {
            ["Data:ApiBaseUrl"] = BaseUrl,
            ["Data:ServerBasePath"] = BaseUrl
        }).Build());

        public ActivatableModulesService Service()
        {
            var gateway = new ReadableApiGateway(new DefaultHttpClient(new HttpClient()), new EmtptyAuthentificationProvider());
            return new ActivatableModulesService(gateway, Configuration());
        }

        public ScrewdrivingSequencesService SequencesService(IAvailableModulesProvider modulesProvider)
        {
            var client = new DefaultHttpClient(new HttpClient());
            return new ScrewdrivingSequencesService(new ReadableApiGateway(client, new EmtptyAuthentificationProvider()),
                new ReadWriteApiGateway(client, new EmtptyAuthentificationProvider()), Configuration(), modulesProvider);
        }

        public void Dispose() => Listener.Stop();
    }

    public class ActivatableModulesServiceTests
    {
        [Fact]
        public async Task Deactivated_module_counts_as_activated_when_its_test_module_is()
        {
            using var controller = new ControllerEndpoint(new Dictionary<string, string>
            {
                ["M1"] = "{\"ModuleId\":\"M1\",\"State\":0}",
                ["M1test"] = "{\"ModuleId\":\"M1test\",\"State\":1}",
                ["M2"] = "{\"ModuleId\":\"M2\",\"State\":0}"
            });
            var service = controller.Service();

            Assert.True(await service.IsActivated("M1"));
            Assert.False(await service.IsActivated("M2"));
        }

        [Fact]
        public async Task Unknown_module_reports_the_controller_failure()
        {
            using var controller = new ControllerEndpoint(new Dictionary<string, string>());

            var failure = await Assert.ThrowsAsync<GatewayFailedException>(() => controller.Service().GetActivatableModule("M9"));
            Assert.Equal(HttpStatusCode.NotFound, failure.StatusCode);
        }

        /// <summary>The steps' own loader, failing on its first call as a step constructor can.</summary>
        private sealed class ModulesLoadedOnSecondTry : IAvailableModulesProvider
        {
            private int Calls;

            public Task<IEnumerable<IProgramStep>> LoadAvailableModulesFromAssembly() => ++Calls == 1
                ? throw new InvalidOperationException("step constructor failed")
                : new AvailableModulesProvider().LoadAvailableModulesFromAssembly();
        }

        [Fact]
        public async Task Available_steps_are_loaded_again_after_a_failed_load()
        {
            using var controller = new ControllerEndpoint(new Dictionary<string, string>
            {
                ["AvailableStepTypes"] = $"[{{\"ScrewdrivingStepType\":{(int)StepType.FastenTorque}}}]"
            });
            var service = controller.SequencesService(new ModulesLoadedOnSecondTry());

            await Assert.ThrowsAsync<InvalidOperationException>(() => service.GetAvailableModules());
            Assert.Equal(StepType.FastenTorque, Assert.Single(await service.GetAvailableModules()).StepType);
        }
    }
}
