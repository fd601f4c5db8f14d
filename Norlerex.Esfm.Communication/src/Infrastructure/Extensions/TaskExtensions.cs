namespace Norlerex.Esfm.Communication.Infrastructure.Extensions;

/// <summary>
/// Task extensions
/// </summary>
public static class TaskExtensions
{
    /// <summary>
    /// Set the timeout of a task using the passed in timeout.
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="task"></param>
    /// <param name="timeout"></param>
    /// <returns></returns>
    /// <exception cref="TimeoutException"></exception>
    public static async Task<TResult> TimeoutAfter<TResult>(this Task<TResult> task, TimeSpan timeout)
    {
        using var timeoutCancellationTokenSource = new CancellationTokenSource();
        // The delay uses its own token so it can be cancelled once the task wins.
        var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
        if (completedTask == task)
        {
            // This cancels the pending delay so its timer does not keep running.
            timeoutCancellationTokenSource.Cancel();
            // Very important in order to propagate exceptions
            return await task; 
        }
        // The original task is not cancelled on timeout and keeps running in the background.
        throw new TimeoutException("The operation has timed out.");
    }

    /// <summary>
    /// Set the timeout of a task using the passed in timeout.
    /// </summary>
    /// <param name="task"></param>
    /// <param name="timeout"></param>
    /// <returns></returns>
    /// <exception cref="TimeoutException"></exception>
    public static async Task TimeoutAfter(this Task task, TimeSpan timeout)
    {    
        using var timeoutCancellationTokenSource = new CancellationTokenSource();
        // Same race as the generic overload, for a task that returns no result.
        var completedTask = await Task.WhenAny(task, Task.Delay(timeout, timeoutCancellationTokenSource.Token));
        if (completedTask == task)
        {
            timeoutCancellationTokenSource.Cancel();
            // Very important in order to propagate exceptions
            await task; 
            return;
        }
        // On timeout the task keeps running, and any later exception it throws goes unobserved.
        throw new TimeoutException("The operation has timed out.");
    }
}
