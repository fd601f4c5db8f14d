/*
 * Keeps a pool of TcpClient objects keyed by id as the "TcpIp" entry under "Network". Construction
 * fills ids 0 to 9 with unconfigured clients whose sockets come from the injected factory. Add
 * calls take their id from FirstAvailableInt over the current keys. Removal disconnects, disposes,
 * then drops the entry.
 */
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp.DefaultTcpClientFactory;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.TcpIp;

public class TcpIpCategory : IOpcCategory
{
    /// <summary>
    /// Each key equals the Id of its client. The field is public, so outside code can change the
    /// pool directly.
    /// </summary>
    public Dictionary<int, TcpClient> TcpClientDictionary;
    private readonly IDefaultTcpClientFactory TcpClientFactory;

    public TcpIpCategory(IDefaultTcpClientFactory factory)
    {
        TcpClientFactory = factory;
        InitializeClients();
    }

    public string Identifier => "TcpIp";

    public string ParentIdentifier => "Network";

    public string NameLanguageIdentifier => "TCP/IP";

    public int SortPriority => 1;

    public string? OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public TcpClient[] ActiveClients => TcpClientDictionary.Values.ToArray();

    public int AddClient(string hostAddress, int portNumber, int connectionTimeoutInMilliseconds)
    {
        // This client is configured inside its constructor, so Connect can be called at once.
        TcpClient client = new(hostAddress, portNumber, connectionTimeoutInMilliseconds, TcpClientFactory.CreateDefaultTcpClient(), TcpClientDictionary.Keys.FirstAvailableInt());
        TcpClientDictionary[client.Id] = client;
        return client.Id;
    }

    public int AddUnparameterizedClient()
    {
        // This client is unconfigured, and Connect throws until Configure has been called on it.
        TcpClient client = new(TcpClientFactory.CreateDefaultTcpClient(), TcpClientDictionary.Keys.FirstAvailableInt());
        TcpClientDictionary[client.Id] = client;
        return client.Id;
    }

    public int RemoveClient(int id)
    {
        if (!TcpClientDictionary.ContainsKey(id))
        {
            // An unknown id throws NullReferenceException and leaves the pool unchanged.
            throw new NullReferenceException($"TcpClient with Id '{id}' not found.");
        }

        // Disconnect runs first so the socket is closed before the client is disposed.
        TcpClientDictionary[id].Disconnect();
        TcpClientDictionary[id].Dispose();
        TcpClientDictionary.Remove(id);
        return id;
    }

    public void RemoveAll()
    {
        foreach (KeyValuePair<int, TcpClient> item in TcpClientDictionary)
        {
            item.Value.Disconnect();
            item.Value.Dispose();
        }

        TcpClientDictionary.Clear();
    }

    private void InitializeClients()
    {
        TcpClientDictionary = new Dictionary<int, TcpClient>();
        for (int i = 0; i < 10; i++)
        {
            // Seeds ten unconfigured clients with ids 0 through 9.
            TcpClientDictionary[i] = new TcpClient(TcpClientFactory.CreateDefaultTcpClient(), i);
        }
    }
}
