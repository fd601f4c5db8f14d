/*
 * Registration step 999 for network clients: HTTP, ping, TCP, MQTT and SMTP. The HTTP, TCP, MQTT
 * and SMTP services are singletons, while both ping types are transient.
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Core.Base.DataAccess.Network.Smtp;
using Norlerex.Mvc.Core.Startup.ServiceRegistration;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Mqtt.ManagedMqttClientFactory;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.DefaultTcpClientFactory;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers;
using Microsoft.Extensions.DependencyInjection;
using MQTTnet;
using Ping = Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.Wrappers.Ping;
using System.Net.Http;
using System.Net.NetworkInformation;


namespace Norlerex.Smart.WebApi.Infrastructure.Startup.Registrations.OpcUa.Objects;

public class NetworkRegistrations : IServiceRegistration
{
    public int StepNumber => 999;

    public void Register(IServiceCollection services)
    {
        // The container creates one HttpClient for the whole application and disposes it at
        // shutdown.
        services.AddSingleton<HttpClient>();
        services.AddSingleton<IHttpClient, DefaultHttpClient>();
        // Written with its full name because the alias Ping above points to the wrapper. Being
        // transient, each resolution creates a new framework Ping.
        services.AddTransient<System.Net.NetworkInformation.Ping>();
        services.AddTransient<IPing, Ping>();
        services.AddSingleton<IDefaultTcpClientFactory, DefaultTcpClientFactory>();

        services.AddSingleton<IMqttFactory, MqttFactory>();
        services.AddSingleton<IManagedMqttClientFactory, ManagedMqttClientFactory>();
        services.AddSingleton<ISmtpCommunication, DefaultSmtpCommunication>();
    }
}
