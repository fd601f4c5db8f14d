/*
 * Scheduled step that, unless the runtime version is licensed, stores the time of each check in
 * the demo licence. When the clock reads earlier than the last stored check, it recomputes the
 * licence end date from the current date and the remaining days, and appends a note to the
 * validation text. It runs on the runner's first pass, and afterwards when at least ten minutes
 * separate the current time from the previous pass.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Cronologic.Cronjobs;

using System;
using System.Threading.Tasks;

using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Smart.WebApi.Domain.Internal.Demo.Storage;

public class EnsureNoDateTimeManipulation : IChronologicStep
{
    private readonly IDemoLicenceStorage DemoLicenceService;
    private readonly IDateTimeProvider DateTimeProvider;

    public EnsureNoDateTimeManipulation(
        IDemoLicenceStorage demoLicenceService,
        IDateTimeProvider dateTimeProvider)
    {
        DemoLicenceService = demoLicenceService;
        DateTimeProvider = dateTimeProvider;
    }
    public async Task Execute()
    {
        var theLicence = await DemoLicenceService.Get();

        if (theLicence.IsRuntimeVersionLicenced)
            return;

        var currentDate = DateTimeProvider.CurrentDateTime;

        if (currentDate < theLicence.LastCheckInCronJobService)
        {
            // Date has been turned back: recalculate the expiry from the current date
            DateHasBeenManipulated(theLicence, currentDate);
        }

        // Stored on every run, not only after a detected rollback, so the next comparison uses the
        // latest clock reading.
        theLicence.LastCheckInCronJobService = currentDate;
        DemoLicenceService.SaveNewLicence(theLicence);
    }

    private static void DateHasBeenManipulated(Smart.Services.Hardware.Internal.Demo.DemoLicence theLicence, DateTime currentDate)
    {
        var remaindingDays = theLicence.ValidDaysRemainingForDemoLicence;
        // With 5 remaining days, the end date becomes midnight of the current day plus 5 days;
        // .Date drops the time of day.
        theLicence.DemoLicenceValidTill = currentDate.AddDays(remaindingDays).Date;
        theLicence.ValidationText += "Date has changed to " + currentDate.Date;
    }

    public Task<bool> ShouldExecute(DateTime? lastExecution, DateTime currentDateTime)
    {
        // lastExecution is the time of the runner's previous pass and is null on its first pass.
        if (!lastExecution.HasValue)
            return Task.FromResult(true);

        if (currentDateTime - lastExecution.Value >= TimeSpan.FromMinutes(10))
            return Task.FromResult(true);

        return Task.FromResult(false);
    }
}
