/*
 * Runs scheduled steps on a timer. Start arms a Timer that first fires after OneMinute and then
 * every OneMinute, and each tick hands the work to the thread pool. CronJobServiceExecution then
 * resolves the IChronologicStep implementations and lets each one decide whether to run. A
 * SemaphoreSlim with a single slot keeps runs from overlapping, and the execution object remembers
 * the time of the previous pass and hands it to the steps. Stop works only after Start, because it
 * uses the timer that Start creates.
 */
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Core.Base.Utilitites.Reflection.ClassLoader;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Smart.WebApi.Infrastructure.Cronologic;

public class CronJobService
{
    private readonly CronJobServiceExecution CronJobServiceExecution;
    private readonly IDateTimeProvider DateTimeProvider;

    private Timer Timer;
    private readonly SemaphoreSlim SemaphoreSlim = new(1, 1);

    /// <summary>
    /// Both timer delays are copied from the static OneMinute when the instance is created, so
    /// changing OneMinute afterwards affects only instances created later.
    /// </summary>
    private readonly int WaitTimeForFirstExecutionAfterStartupInMilliSeconds = OneMinute;

    private readonly int TimeSpanBetweenCheckingIfNewTasksShouldBeExecutedInMilliSeconds = OneMinute;

    public CronJobService(CronJobServiceExecution cronJobServiceExecution, IDateTimeProvider dateTimeProvider)
    {
        CronJobServiceExecution = cronJobServiceExecution;
        DateTimeProvider = dateTimeProvider;
    }

    public void Start()
    {
        Timer = new Timer(TimerInvoked, null, WaitTimeForFirstExecutionAfterStartupInMilliSeconds, TimeSpanBetweenCheckingIfNewTasksShouldBeExecutedInMilliSeconds);
    }

    public void Stop()
    {
        Timer.Change(Timeout.Infinite, Timeout.Infinite);
    }

    private void TimerInvoked(object state)
    {
        // A tick that arrives while a run still holds the semaphore is dropped, not queued.
        if (HasAlreadyARunningTask())
            return;

        Task.Run(ExecuteTimerTick);
    }

    private async Task ExecuteTimerTick()
    {
        SemaphoreSlim.Wait();
        try
        {
            var currentDatetime = DateTimeProvider.CurrentDateTime;
            await CronJobServiceExecution.Execute(currentDatetime);
        }
        finally
        {
            SemaphoreSlim.Release();
        }
    }

    private bool HasAlreadyARunningTask()
    {
        // CurrentCount is 0 only while ExecuteTimerTick holds the single slot.
        return SemaphoreSlim.CurrentCount == 0 ? true : false;
    }

    public static int OneMinute { get; set; } = 60000;
}

public class CronJobServiceExecution
{
    private readonly ITypeLoader DependencyResolver;
    private DateTime? LastExecution = null;

    public CronJobServiceExecution(ITypeLoader typeloader)
    {
        this.DependencyResolver = typeloader;
    }

    public virtual async Task Execute(DateTime currentDateTime)
    {
        // Steps are resolved on every pass and awaited one after another in the order returned.
        var steps = DependencyResolver.LoadAndResolve<IChronologicStep>();

        foreach (var currentStep in steps)
        {
            await SafeExecute(currentStep, LastExecution, currentDateTime);
        }

        // Set after all steps, including those that skipped or threw, so on the first pass every
        // step gets null and on later passes it gets the time of the previous pass.
        LastExecution = currentDateTime;
    }

    private static async Task SafeExecute(IChronologicStep step, DateTime? lastExecution, DateTime currentDateTime)
    {
        try
        {
            if (await step.ShouldExecute(lastExecution, currentDateTime))
            {
                await step.Execute();
            }
        }
        catch (System.Exception e)
        {
            var stepName = step.GetType().Name;
            // A failing step is only written to the console; the remaining steps still run.
            System.Console.WriteLine("Cronjob runtime exception for {0}: {1}", stepName, e);
        }
    }
}
