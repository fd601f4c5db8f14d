using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;

namespace Norlerex.OperatorGuidance.Services.Logic.DeviceLink.AST12
{
    /// <summary>
    /// The AST12 REST addresses of the controller that is talked to at the moment; SetIp points
    /// every instance, and every later one, at another controller and port.
    /// </summary>
    public class ConfigurationService : Norlerex.Ablaufsteuerung.Services.Infrastructure.Configuration.ConfigurationService
    {
        private static readonly List<WeakReference<ConfigurationService>> Instances = new List<WeakReference<ConfigurationService>>();
        private static Uri CurrentApiBaseUri;

        public ConfigurationService(IConfiguration configuration) : base(configuration)
        {
            lock (Instances)
            {
                if (CurrentApiBaseUri != null) ApiBaseUri = CurrentApiBaseUri;
                Instances.Add(new WeakReference<ConfigurationService>(this));
            }
        }

        public static void SetIp(string ipAddress, int port)
        {
            lock (Instances)
            {
                CurrentApiBaseUri = new Uri($"http://{ipAddress}:{port}/api/v1.0/");
                Instances.RemoveAll(c => !c.TryGetTarget(out _));
                foreach (var reference in Instances.ToList())
                {
                    if (reference.TryGetTarget(out var instance)) instance.ApiBaseUri = CurrentApiBaseUri;
                }
            }
        }
    }
}
