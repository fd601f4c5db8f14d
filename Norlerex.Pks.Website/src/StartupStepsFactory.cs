/*
 * Builds the website's startup sequence from three steps: translation dependencies, a data hub
 * configuration wrapping a DataHubConnector, and service warmup.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Websocket;
using Norlerex.Pks.Website.Infrastructure.Hub;
using Norlerex.Pks.Website.Infrastructure.Startup;
using Norlerex.Pks.Website.Infrastructure.Startup.Steps;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Norlerex.Pks.Website
{
	public static class StartupStepsFactory
	{
		public static StartupStepsExection Create(
			ITranslationService translationService,
			ISecurityPermissionProvider wanAccessPermissionProvider,
			IGeneralSettingsProvider generalSettingsProvider,
			AstWebSocketClient webSocketClient,
			IServiceCollection serviceCollection,
			IServiceProvider serviceProvider)
		{
			var stepOne = new SetTranslationServiceDependencies(translationService);
			// Apart from translationService, the permission provider, settings provider and web
			// socket client reach the startup steps only through this connector.
			var stepTwo = new StartupDataHubConfiguration(new DataHubConnector(translationService, wanAccessPermissionProvider, generalSettingsProvider, webSocketClient));
			var stepThree = new WarmupServicesStartupTask();

			// Steps are handed over in the order they were created.
			return new StartupStepsExection(stepOne, stepTwo, stepThree);
		}
	}
}
