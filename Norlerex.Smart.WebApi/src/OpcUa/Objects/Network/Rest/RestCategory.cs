/*
 * Keeps a pool of REST clients keyed by integer id and exposes them as the "Rest" entry under the
 * "Network" category. The constructor fills ids 0 to 9 with unparameterized clients. Each add call
 * builds its own HttpClientHandler and DefaultHttpClient and takes its id from FirstAvailableInt
 * over the current keys. Removal disposes a client before dropping its entry.
 */
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.Smart.WebApi.Infrastructure.Utils;
using Norlerex.Smart.WebApi.OpcUa.Infrastructure.NodeStructure;
using System.Net;
using System.Security.Authentication;

namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Rest;

public class RestCategory : IOpcCategory
{
    /// <summary>
    /// Each key equals the Id of the client stored under it. The constructor assigns it through
    /// InitializeRestClients, so it is set before any other member runs.
    /// </summary>
    private Dictionary<int, RestClient> RestClientDictionary;

    public RestCategory()
    {
        InitializeRestClients();
    }

    public string Identifier => "Rest";

    public string ParentIdentifier => "Network";

    public string NameLanguageIdentifier => "HTTP/REST";

    public int SortPriority => 1;

    public string? OptionalBadgeIconIdentifier => null;

    public string[] AdditionalSearchTokens => Array.Empty<string>();

    public RestClient[] ActiveClients => RestClientDictionary.Values.ToArray();

    public int AddUnparameterizedClient()
    {
        HttpClientHandler handler = new();
        // The same handler instance goes both to the RestClient and to the HttpClient it wraps.
        RestClient client = new(handler, new DefaultHttpClient(new HttpClient(handler)), RestClientDictionary.Keys.FirstAvailableInt());
        // The indexer assignment overwrites an entry with the same id instead of throwing.
        RestClientDictionary[client.Id] = client;
        return client.Id;
    }

    public int AddClient(string hostAddress, int hostPort, int connectionTimeoutInMilliseconds, SslProtocols tlsVersion,
        string userName, string password, string apiToken, bool acceptSelfSignedCertificates, DecompressionMethods compression, string contentType)
    {
        HttpClientHandler handler = new();
        RestClient client = new(handler, new DefaultHttpClient(new HttpClient(handler)), hostAddress, hostPort,
            connectionTimeoutInMilliseconds, tlsVersion, userName, password, apiToken, acceptSelfSignedCertificates, compression, contentType,
            RestClientDictionary.Keys.FirstAvailableInt());
        RestClientDictionary[client.Id] = client;
        return client.Id;
    }

    public int RemoveClient(int id)
    {
        if (!RestClientDictionary.ContainsKey(id))
        {
            // An unknown id throws NullReferenceException, not KeyNotFoundException, and nothing
            // is disposed.
            throw new NullReferenceException($"Client with Id '{id}' not found.");
        }

        // Disposing before removal means the removed client does not leave its HTTP resources
        // open.
        RestClientDictionary[id].Dispose();
        RestClientDictionary.Remove(id);
        return id;
    }

    public void RemoveAll()
    {
        // Disposing inside the loop is fine because the dictionary is not changed until Clear runs
        // after it.
        foreach (KeyValuePair<int, RestClient> item in RestClientDictionary)
        {
            item.Value.Dispose();
        }

        RestClientDictionary.Clear();
    }

    private void InitializeRestClients()
    {
        RestClientDictionary = new Dictionary<int, RestClient>();
        // Seeds ten unconfigured clients with ids 0 through 9.
        for (int i = 0; i < 10; i++)
        {
            HttpClientHandler handler = new();
            RestClientDictionary[i] = new RestClient(handler, new DefaultHttpClient(new HttpClient(handler)), i);
        }
    }
}
