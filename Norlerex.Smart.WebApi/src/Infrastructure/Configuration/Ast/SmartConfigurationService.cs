/*
 * Extends ConfigurationService with ChangeSettings, which rereads Data:ApiBaseUrl from the stored
 * IConfiguration into ApiBaseUri, so that value picks up a configuration change only after this
 * call.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration;
using Microsoft.Extensions.Configuration;
using System;

namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.Ast;

public class SmartConfigurationService : ConfigurationService
{
    private readonly IConfiguration Configuration;

    public SmartConfigurationService(IConfiguration configuration) : base(configuration)
    {
        Configuration = configuration;
    }

    public void ChangeSettings()
    {
        ApiBaseUri = new Uri(Configuration["Data:ApiBaseUrl"]);
    }
}
