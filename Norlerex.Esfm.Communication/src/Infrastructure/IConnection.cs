/*
 * Declares a connection that is opened with options set through a callback and a cancellation
 * token, that raises connect, disconnect and broken events, and that takes commands through
 * PushMessage, with IsBusy and EnforceClear.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using System;
using System.Threading;

namespace Norlerex.Esfm.Communication.Infrastructure;

public interface IConnection
{
    event EventHandler<EventArgs> Connected;

    event EventHandler<EventArgs> Disconnected;

    event EventHandler<EventArgs> ConnectionBroken;

    bool IsConnected { get; }

    void Open(Action<ConnectionOptions> options, CancellationToken cancellationToken);

    void Close();

    void PushMessage(IEsfmCommand command);

    bool IsBusy { get; }

    void EnforceClear();
}
