/*
 * Owns a set of Open Protocol device clients keyed by integer id and exposes them as the
 * "OpenProtocol" category under "General". Every client is built with the event publisher and
 * mapper given to the constructor. New devices take their id from FirstAvailableInt over the
 * current keys and are stored under that id. Removal disconnects a client only if it is connected,
 * then disposes it and drops it from the dictionary.
 */
using System.Collections.Generic;

using AutoMapper;

using Norlerex.Core.Base.Crosscutting.Events;
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Devices.General.OpenProtocol;

public class OpenProtocolCategory : IOpcCategory
{
    private readonly Dictionary<int, OpenProtocolClient> OpenProtocolClientDictionary;
    private readonly IEventPublisher EventPublisher;
    private readonly IMapper Mapper;

    public OpenProtocolCategory(IEventPublisher eventPublisher, IMapper mapper)
    {
        Mapper = mapper;
        EventPublisher = eventPublisher;
        OpenProtocolClientDictionary = new Dictionary<int, OpenProtocolClient>();
        // Ten clients with ids 0 through 9 exist from construction onward, before any AddDevice
        // call.
        for (var i = 0; i < 10; i++)
            OpenProtocolClientDictionary[i] = new OpenProtocolClient(i, EventPublisher, Mapper);
    }

    public string Identifier => "OpenProtocol";

    public string ParentIdentifier => "General";

    public string NameLanguageIdentifier => "OpenProtocol";

    public int SortPriority => 1;

    public string OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public OpenProtocolClient[] OpenProtocolDevices =>
        OpenProtocolClientDictionary.Values.ToArray();

    public int AddDevice()
    {
        var client = new OpenProtocolClient(OpenProtocolClientDictionary.Keys.FirstAvailableInt(), EventPublisher,
            Mapper);

        OpenProtocolClientDictionary[client.Id] = client;
        return client.Id;
    }

    public int RemoveDevice(int id)
    {
        if (!OpenProtocolClientDictionary.ContainsKey(id))
            throw new KeyNotFoundException($"OpenProtocolClient with Id '{id}' not found.");
        // Disconnect is called only when connected, because the client's Disconnect throws
        // otherwise; the client is disposed and removed either way.
        if (OpenProtocolClientDictionary[id].ClientConnected) OpenProtocolClientDictionary[id].Disconnect();
        OpenProtocolClientDictionary[id].Dispose();
        OpenProtocolClientDictionary.Remove(id);

        return id;
    }

    public void RemoveAll()
    {
        foreach (var openProtocolClient in OpenProtocolClientDictionary)
        {
            if (openProtocolClient.Value.ClientConnected) openProtocolClient.Value.Disconnect();
            openProtocolClient.Value.Dispose();
        }

        // Clearing happens after the loop, since removing entries while enumerating the dictionary
        // would throw.
        OpenProtocolClientDictionary.Clear();
    }
}
