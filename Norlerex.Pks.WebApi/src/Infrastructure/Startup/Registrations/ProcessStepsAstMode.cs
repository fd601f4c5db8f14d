/*
 * Registers the services of the Ast process mode: async event publishing and subscription, the
 * process steps with their next-step and position-detection variants, the Ast link types, a hosted
 * service and one shared HttpClient. Most step objects are transient, so each resolve builds a
 * fresh one. InPosition, the pin-release monitor, UnlockPartIfNecessary, StartingAstMode and
 * ProcessModel are singletons whose state is shared by every consumer. The private helpers only
 * group registrations and run inside Register.
 */
using System.Net.Http;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Pks.WebApi.Infrastructure.HostedService;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Process.Modes;
using Norlerex.Pks.WebApi.Process.Modes.AstMode;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.AstLinks;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.NextStepState;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState;
using Norlerex.Pks.WebApi.Process.Modes.AstMode.PositionDetectionState.Detection;
using Norlerex.Pks.WebApi.Process.Modes.BarCode;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Infrastructure.Startup.Registrations
{
    public sealed class ProcessStepsAstMode : IServiceRegistration
    {
        public int StepNumber => 400;

        public void Register(IServiceCollection services)
        {
            // Both are singletons, so every consumer in any scope gets the same publisher and the
            // same subscription service.
            services.AddSingleton<IAsyncEventPublisher, AsyncEventPublisher>();
            services.AddSingleton<IAsyncSubscriptionService, AsyncEventSubscriptions>();

            services.AddSingleton<InPosition>();

            NextStep(services);

            PositionDetection(services);

            services.AddTransient<Processing>();
            services.AddTransient<ProcessingResult>();

            services.AddTransient<StartPartSelectMode>();

            services.AddTransient<ProcessingMessageDisplay>();

            services.AddTransient<IProcessDocumentation, ProcessDocumentation>();

            services.AddTransient<WaitForPart>();

            services.AddTransient<ReleasePart>();
            services.AddSingleton<MonitorPartReleaseRequestByPin>();
            services.AddSingleton<UnlockPartIfNecessary>();

            services.AddSingleton<StartingAstMode>();

            services.AddSingleton<ProcessModel>();

            services.AddTransient<NextStepStepTypeDecision>();

            services.AddTransient<ToolboxSelectTool>();

            services.AddTransient<ScanBarCode>();
            // AddHostedService registers StartServicesForProcess as an IHostedService, which the
            // host starts when it starts up rather than on first resolve.
            services.AddHostedService<StartServicesForProcess>();

            services.AddTransient<StartPartSelectModeByOperatingMode>();

            services.AddTransient<BarcodeScannedLoadProduct>();

            services.AddTransient<MonitorPartReleaseByPartSensor>();

            services.AddTransient<InPositionVerifyToolBox>();

            services.AddTransient<AstLink>();
            services.AddTransient<Ast11Link>();
            services.AddTransient<Ast12Link>();
            services.AddTransient<ComCenterEd>();

            // GetHttpClient runs here, once, while Register executes, and the resulting client is
            // registered as a ready instance. The container hands out that one object and does not
            // dispose it, because it did not create it.
            services.AddSingleton(GetHttpClient());
        }

        private static void NextStep(IServiceCollection services)
        {
            services.AddTransient<NextStep>();
            services.AddTransient<NextStepIoHandling>();
            services.AddTransient<NextStepNioHandling>();
        }

        private static void PositionDetection(IServiceCollection services)
        {
            services.AddTransient<PositionDetectionAst>();
            services.AddTransient<PositionDetectionFixedOrder>();
            services.AddTransient<PositionDetectionRandomPosition>();
            services.AddTransient<PositionDetectionDisplayMessage>();
            services.AddTransient<IInPositionDetection, InPositionDetection>();
        }

        private static HttpClient GetHttpClient()
        {
            System.Net.ServicePointManager.DefaultConnectionLimit = 10;
            var client = new HttpClient();
            // Setting ConnectionClose to false leaves out the Connection: close header, so
            // connections may be kept alive and reused across requests.
            client.DefaultRequestHeaders.ConnectionClose = false;
            return client;
        }
    }
}
