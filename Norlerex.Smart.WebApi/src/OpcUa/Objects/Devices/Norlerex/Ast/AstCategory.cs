/*
 * Keeps the AST devices under the Norlerex category in a dictionary keyed by device id and hands
 * them out as an array. The constructor fills ids 0 through 9 with unparameterized devices that
 * share the injected HTTP client and serializer settings. AddDevice and AddUnparameterizedDevice
 * add further devices under an id taken from FirstAvailableInt over the current keys, and the
 * remove methods take entries out again. The identifier properties place this category as child
 * "Ast" of "Norlerex".
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.Norlerex.Ast;

/// <summary>
/// Category under "Norlerex" that owns the list of controller connections, keyed by device id.
/// </summary>
public class AstCategory : IOpcCategory
{
    public readonly Dictionary<int, AstDevice> AstDeviceDictionary;

    private readonly IHttpClient Client;
    private readonly JsonSerializerSettings SerializerSettings;

    public AstCategory(IHttpClient client, JsonSerializerSettings serializerSettings)
    {
        SerializerSettings = serializerSettings;
        Client = client;
        AstDeviceDictionary = new Dictionary<int, AstDevice>();
        // Because these ten entries are pre-filled, a fresh category already reports ten devices
        // from ActiveDevices before any AddDevice call.
        for (var i = 0; i < 10; i++)
        {
            AstDeviceDictionary[i] = new AstDevice(i, client, SerializerSettings);
        }
    }

    public string Identifier => "Ast";
    public string ParentIdentifier => "Norlerex";

    public string NameLanguageIdentifier => "AST";

    public int SortPriority => 1;

    public string? OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();

    /// <summary>
    /// A new array is built on each read, so callers get a snapshot that later adds or removes do
    /// not change.
    /// </summary>
    public AstDevice[] ActiveDevices => AstDeviceDictionary.Values.ToArray();

    public int AddDevice(AstType astType, string ipAddress, string username, string password)
    {
        var device = new AstDevice(AstDeviceDictionary.Keys.FirstAvailableInt(), astType, ipAddress, username, password, Client, SerializerSettings);
        // The device is stored under its own Id, and the indexer replaces any entry already at
        // that key.
        AstDeviceDictionary[device.Id] = device;
        return device.Id;
    }

    public int AddUnparameterizedDevice()
    {
        var device = new AstDevice(AstDeviceDictionary.Keys.FirstAvailableInt(), Client, SerializerSettings);
        AstDeviceDictionary[device.Id] = device;
        return device.Id;
    }

    public int RemoveDevice(int id)
    {
        // An unknown id raises KeyNotFoundException rather than returning a flag; on success the
        // removed id is returned.
        if (!AstDeviceDictionary.ContainsKey(id))
        {
            throw new KeyNotFoundException($"AST with Id '{id}' not found.");
        }
        AstDeviceDictionary.Remove(id);
        return id;
    }

    public void RemoveAll()
    {
        AstDeviceDictionary.Clear();
    }
}
