/*
 * Runs device commands one at a time and waits for each reply before moving on. Each helper pushes
 * the command through the shared Connection, then a background task polls every
 * PollIntervalInMilliseconds until the command raises OnSuccess or OnFailure or its token source
 * is cancelled. The timeout helpers turn a number of seconds into such a token source. Subclasses
 * implement Prepare and Execute to chain these waits in order.
 */
using Norlerex.Esfm.Communication.Commands.Model;
using Norlerex.Esfm.Communication.Infrastructure;

namespace Norlerex.Esfm.Communication.Commands;

public abstract class BaseCommandSequence
{
    /// <summary>
    /// Never assigned here; a subclass must set it before calling any helper, since every helper
    /// pushes through it.
    /// </summary>
    protected IConnection Connection;
    /// <summary>
    /// Poll interval in milliseconds; a wait lasts until the reply or the caller's timeout.
    /// </summary>
    private readonly int PollIntervalInMilliseconds = 25;

    protected BaseCommandSequence()
    {
    }

    public abstract Task Prepare(StepData stepData);

    public abstract Task Execute();

    protected async Task ExecuteCommandTimeout(int timeoutInSeconds,
        IEsfmCommand operation)
    {
        // The source cancels itself after the given time, so 60 ends the wait after about 60
        // seconds.
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutInSeconds));
        await ExecuteCommand(cts, operation);
    }

    protected async Task<object?> ExecuteCommandTimeoutWithResult(int timeoutInSeconds,
        IEsfmCommand operation)
    {
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutInSeconds));
        return await ExecuteCommandWithResult(cts, operation);
    }

    /// <summary>
    /// Returns the data from OnSuccess, or null when the command fails or no reply comes within the
    /// timeout.
    /// </summary>
    protected virtual async Task<object?> ExecuteCommandWithResult(CancellationTokenSource cts,
        IEsfmCommand operation)
    {
        // The token given to Task.Run only affects a task that has not started yet; once running,
        // the loop checks IsCancellationRequested itself.
        var result = await Task.Run(() =>
        {
            object? result = null;
            var nextStep = false;
            operation.OnSuccess += (s, e) =>
            {
                result = e.Data;
                nextStep = true;
            };
            // Failure ends the wait but leaves result null, so a caller cannot tell failure from
            // timeout by the value alone.
            operation.OnFailure += (s, e) => { nextStep = true; };
            // Both handlers are attached before the push so that a reply arriving at once still
            // ends the wait.
            Connection.PushMessage(operation);
            while (!nextStep && !cts.IsCancellationRequested) Task.Delay(TimeSpan.FromMilliseconds(PollIntervalInMilliseconds)).Wait();

            return result;
        }, cts.Token);
        return result;
    }

    /// <summary>
    /// Same wait as ExecuteCommandWithResult, but reply data is ignored, and failure or timeout
    /// just ends the wait without an exception.
    /// </summary>
    protected virtual async Task ExecuteCommand(CancellationTokenSource cts, IEsfmCommand operation)
    {
        await Task.Run(() =>
        {
            var nextStep = false;
            operation.OnSuccess += (s, e) => { nextStep = true; };
            operation.OnFailure += (s, e) => { nextStep = true; };
            Connection.PushMessage(operation);
            while (!nextStep && !cts.IsCancellationRequested) Task.Delay(TimeSpan.FromMilliseconds(PollIntervalInMilliseconds)).Wait();
        }, cts.Token);
    }
}
