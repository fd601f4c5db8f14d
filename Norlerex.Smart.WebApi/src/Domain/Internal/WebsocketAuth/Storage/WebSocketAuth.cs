/*
 * Issues random tokens and remembers only the newest 20 in a queue. A token stays valid until 20
 * newer ones are issued, because checking a token does not remove it.
 */
namespace Norlerex.Smart.WebApi.Domain.Internal.WebsocketAuth.Storage;

public class WebSocketAuth : IWebSocketAuth
{
    private const int MaxQueueSize = 20;

    private readonly Queue<string> Queue = new(MaxQueueSize);

    public string CreateNewToken()
    {
        // A GUID with its dashes removed gives a 32-character hex token.
        var token = Guid.NewGuid().ToString().Replace("-", string.Empty, StringComparison.InvariantCultureIgnoreCase);

        lock (SyncRoot)
        {
            if (Queue.Count == MaxQueueSize) Queue.Dequeue();
            Queue.Enqueue(token);
        }

        return token;
    }

    public bool IsTokenValid(string token)
    {
        lock (SyncRoot)
        {
            return Queue.Contains(token);
        }
    }

    private static readonly object SyncRoot = new();
}
