/*
 * Implements IConfiguration as an in-memory dictionary of three Data: keys, built from a
 * controller IP address, so code that reads configuration by key gets URLs pointing at that
 * controller on port 8081. ChangeIpAddress rebuilds the whole dictionary from a new address. Only
 * the indexer works; the section, children and reload-token members throw NotSupportedException.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Generic;

namespace Norlerex.Smart.WebApi.Infrastructure.Configuration.Ast;

public class Ast12Config : IConfiguration
{
    private IDictionary<string, string> DataValuesDictionary = null;

    public Ast12Config(string controllerIpAddress)
    {
        DataValuesDictionary = new Dictionary<string, string>()
        {
            { "Data:ApiBaseUrl",  $"http://{controllerIpAddress}:8081/api/v1.0/"},
            { "Data:ServerBasePath",  $"http://{controllerIpAddress}:8081/"},
            { "Data:ApiVersionUrl",  "/api/v1.0/"},
        };
    }

    public void ChangeIpAddress(string controllerIpAddress)
    {
        DataValuesDictionary = new Dictionary<string, string>()
        {
            { "Data:ApiBaseUrl",  $"http://{controllerIpAddress}:8081/api/v1.0/"},
            { "Data:ServerBasePath",  $"http://{controllerIpAddress}:8081/"},
            { "Data:ApiVersionUrl",  "/api/v1.0/"},
        };
    }

    public string this[string key]
    {
        get
        {
            // An unknown key leaves value null, so the getter returns null instead of throwing.
            DataValuesDictionary.TryGetValue(key, out var value);
            return value;
        }
        set
        {
            // Only the three existing keys can be overwritten; setting any other key is silently
            // ignored.
            var hasKey = DataValuesDictionary.ContainsKey(key);
            if (hasKey)
                DataValuesDictionary[key] = value;
        }
    }

    public IEnumerable<IConfigurationSection> GetChildren()
    {
        throw new NotSupportedException();
    }
    public IChangeToken GetReloadToken()
    {
        throw new NotSupportedException();
    }
    public IConfigurationSection GetSection(string key)
    {
        throw new NotSupportedException();
    }
}
