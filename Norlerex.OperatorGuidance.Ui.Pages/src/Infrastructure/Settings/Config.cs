using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;

namespace Norlerex.OperatorGuidance.Ui.Infrastructure.Settings
{
    /// <summary>
    /// Start values of the AST12 REST addresses; ConfigurationService.SetIp points them at the
    /// controller in use.
    /// </summary>
    public class Config : IConfiguration
    {
        private readonly Dictionary<string, string> Values = new Dictionary<string, string>
        {
            { "Data:ApiBaseUrl", "http://127.0.0.1:8081/api/v1.0/" },
            { "Data:ServerBasePath", "http://127.0.0.1:8081/" },
            { "Data:ApiVersionUrl", "/api/v1.0/" },
        };

        public string this[string key]
        {
            get => Values.TryGetValue(key, out var value) ? value : null;
            set => Values[key] = value;
        }

        public IEnumerable<IConfigurationSection> GetChildren() => throw new NotSupportedException();

        public IChangeToken GetReloadToken() => throw new NotSupportedException();

        public IConfigurationSection GetSection(string key) => throw new NotSupportedException();
    }
}
