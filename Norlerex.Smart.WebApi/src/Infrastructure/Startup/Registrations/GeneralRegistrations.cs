/*
 * Registers one shared Newtonsoft JSON settings instance and the default date-time provider as
 * process-wide singletons.
 */
using Norlerex.Ablaufsteuerung.Services.Infrastructure.JsonConverters;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.Infrastructure.Validation;
using FluentValidation.AspNetCore;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations;

public class GeneralRegistrations : IServiceRegistration {
    public int StepNumber { get => 999; }

    public void Register(IServiceCollection services) {
        // TypeNameHandling.None keeps type names out of written JSON and ignores them on input;
        // the custom converters handle sequence steps, fieldbus and network settings, and
        // StringEnumConverter writes enums as their names instead of numbers.
        var settings = new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.None,
            Converters = new List<JsonConverter> {
                        new SequenceStepJsonConverter(),
                        new FieldbusSettingJsonConverter(),
                        new NetworkSettingJsonConverter(),
                        new StringEnumConverter(),
                    },
        };
        services.AddSingleton(settings);

        services.AddSingleton<IDateTimeProvider, DefaultDateTimeProvider>();
    }
}
