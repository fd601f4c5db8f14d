/*
 * Combines a command's payload with its receive and error hooks, and adds OnSuccess and OnFailure
 * events for reporting its outcome.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using System;

namespace Norlerex.Esfm.Communication.Infrastructure;

public interface IEsfmCommand : IEsfmCommandFunctions, IEsfmCommandPayload
{
    event EventHandler<SuccessEventArgs> OnSuccess;

    event EventHandler<ErrorEventArgs> OnFailure;

    void Execute();
}
