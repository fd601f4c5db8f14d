/*
 * Reads and sets the device clock over HTTP. GET returns the current time cut to whole seconds.
 * POST audits the change, rejects Windows, sets the system time with timedatectl, and writes it to
 * the hardware clock /dev/rtc1 and then to the default clock with hwclock. Finally it tells the
 * activatable-modules store the old and new times. Each checked step that fails returns 400 with a
 * message and stops the sequence.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Norlerex.Pks.Services.Hardware.Settings.DateTimeSettings.Model;
using Norlerex.Pks.WebApi.Domain.Audit.Storage.Create.Mapping;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Norlerex.Core.Base.Utilitites.DateAndTime.DateTimeProvider;
using Norlerex.Pks.Infrastructure.OperatingSystem.Shell;
using Norlerex.Pks.WebApi.Infrastructure.OperatingSystem.RuntimeInfo;
using Norlerex.Pks.WebApi.Infrastructure.Validation;
using System.IO.Abstractions;

namespace Norlerex.Pks.WebApi.Domain.Settings.DateTime.Api
{
    [ApiController]
    [Route("/api/v1.0/settings/datetime")]
    public sealed class DateTimeController : ControllerBase
    {
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IApiAuditingService _auditingService;
        private readonly ShellHelper _shellHelper;
        private readonly RuntimeInformationTestable _runtimeInformation;
        private readonly IActivatableModulesDb _activatableModulesDb;
        private readonly IFileSystem _fileSystem;

        public DateTimeController(IDateTimeProvider dateTimeProvider, IApiAuditingService auditingService, ShellHelper shellHelper, RuntimeInformationTestable runtimeInformation, IActivatableModulesDb activatableModulesDb, IFileSystem fileSystem)
        {
            _runtimeInformation = runtimeInformation;
            _activatableModulesDb = activatableModulesDb;
            _fileSystem = fileSystem;
            _shellHelper = shellHelper;
            _dateTimeProvider = dateTimeProvider;
            _auditingService = auditingService;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var entity = GetCurrentDate();
            return Ok(entity);
        }

        private DateTimeSetting GetCurrentDate()
        {
            var current = new DateTimeSetting();
            // The mode is always reported as Manual, whatever set the clock.
            current.DateTimeSetBy = DateTimeMode.Manual;
            System.DateTime date = _dateTimeProvider.CurrentDateTime;
            // Rebuilding the value drops fractions of a second, so 12:30:45.987 becomes 12:30:45,
            // and the new value has Kind Unspecified.
            current.CurrentDateTime = new System.DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
            return current;
        }

        [HttpPost]
        public IActionResult Post(DateTimeSetting model)
        {
            var currentValue = GetCurrentDate();
            // Auditing happens before the platform check and before the clock is set, so a
            // rejected or failed request is still audited.
            _auditingService.AuditChanges(currentValue, model);

            if (_runtimeInformation.IsOsPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
            {
                return BadRequest(InvalidRequest.IsInvalid("Windows is not supported"));
            }

            if (!SetDateAndTime(model, out IActionResult badRequest))
                return badRequest;
            // This runs only after SetDateAndTime succeeds, and it receives the pre-change time
            // from the read above, already cut to whole seconds.
            _activatableModulesDb.DateTimeHasChanged(currentValue.CurrentDateTime, model.CurrentDateTime);

            return Ok();
        }

        /// <summary>
        /// Sets the time and date on this device.
        /// https://linoxide.com/linux-how-to/linux-date-time-hdwclock-timedatectl/
        /// https://www.howtogeek.com/50787/change-your-system-clock-from-the-command-line/
        /// </summary>
        private bool SetDateAndTime(DateTimeSetting model, out IActionResult badRequest)
        {
            badRequest = null;
            // The "u" pattern gives yyyy-MM-dd HH:mm:ssZ without converting time zones. Stripping
            // the Z leaves the date-and-time form that timedatectl set-time takes, which is then
            // single-quoted for bash.
            string dateText = model.CurrentDateTime.ToString("u", System.Globalization.CultureInfo.InvariantCulture)
                .Replace("Z", "");
            int exitCode = _shellHelper.BashCommand($"timedatectl set-time '{dateText}'"); //on windows we cannot set a hardware time
            if (exitCode != 0)
            {
                badRequest = BadRequest(InvalidRequest.IsInvalid($"DateTime could not be set. ExitCode: {exitCode}."));
                return false;
            }

            //we only deal with clocks >= 1
            if (!_fileSystem.File.Exists("/dev/rtc1"))
            {
                badRequest = BadRequest(InvalidRequest.IsInvalid("DateTime could not be set. Could not detect Hardware clock."));
                return false;
            }

            // -w writes the system time into a hardware clock, and -f selects /dev/rtc1 as that
            // clock.
            exitCode = _shellHelper.BashCommand("hwclock -w -f /dev/rtc1");
            if (exitCode != 0)
            {
                badRequest = BadRequest(InvalidRequest.IsInvalid($"DateTime could not be set. ExitCode: {exitCode}."));
                return false;
            }

            // The exit code of this write to the default hardware clock is not checked, so the
            // method returns true even if it fails.
            _shellHelper.BashCommand("hwclock -w");
            return true;
        }
    }
}
