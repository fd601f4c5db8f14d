/*
 * Hooks called with either the received bytes or an error code plus an optional exception.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using System;

namespace Norlerex.Esfm.Communication.Infrastructure;

public interface IEsfmCommandFunctions
{
    void DoReceived(byte[] receivedBytes);

    void DoError(ErrorCode errorCode, Exception exception = null);
}
