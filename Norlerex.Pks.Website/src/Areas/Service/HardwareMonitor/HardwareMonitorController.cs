/*
 * Shows the live state of the hardware monitor and lets sufficiently ranked users switch outputs.
 * Index loads the monitor sections from IHardwareMonitorService and records whether the caller's
 * role may switch outputs. ReloadSections returns the same sections as JSON, and ToggleOutput
 * switches one output by id. ToggleOutput runs CurrentUser and IsAllowedToControlOutputs again on
 * every call, so permission does not rest on what the page was told when it was rendered.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.HardwareMonitor;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Service.HardwareMonitor.Model;
using ExtensionMethods = Norlerex.Pks.Website.Infrastructure.Alerts.AlertExtensions;

namespace Norlerex.Pks.Website.Areas.Service.HardwareMonitor 
{
    /// <summary>
    /// Live hardware monitor; switching outputs needs the Supervisor level or higher.
    /// </summary>
    public sealed class HardwareMonitorController : ServiceBaseController
    {
        /// <summary>
        /// The array order is the rank order used by IsAllowedToControlOutputs; inserting or
        /// reordering groups changes who may switch outputs.
        /// </summary>
        private static readonly UserGroup[] AllUserGroupsSorted = new[] {
            UserGroup.Operator, UserGroup.Supervisor, UserGroup.Expert, UserGroup.NorlerexService,
        };

        private readonly IHardwareMonitorService HardwareMonitorService;
        private readonly IInternalHardwareMonitorService InternalHardwareMonitorService;
        private readonly ITranslationService TranslationService;
        /// <summary>
        /// Built once per controller instance in the constructor and reused by ReloadSections.
        /// </summary>
        private readonly System.Text.Json.JsonSerializerOptions JsonSerializerOptions;

        public HardwareMonitorController(
            IHardwareMonitorService hardwareMonitorService,
            IInternalHardwareMonitorService internalHardwareMonitorService,
            ITranslationService translationService) {
            HardwareMonitorService = hardwareMonitorService;
            InternalHardwareMonitorService = internalHardwareMonitorService;
            TranslationService = translationService;
            JsonSerializerOptions = SetJsonSerializerOptions();
        }

        [HttpGet]
        public async Task<IActionResult> Index() {
            try {
                var hwMonitor = await HardwareMonitorService.Get();
                var model = new HardwareMonitorViewModel();
                // An unknown role name makes CurrentUser throw, which lands in the catch below and
                // shows an empty monitor with a failure alert.
                model.HardwareTestActivated = IsAllowedToControlOutputs(CurrentUser());
                model.HardwareMonitorSections.AddRange(hwMonitor);
                
                return View("Index", model);
            }
            catch (Exception e) {
                return View("Index", new HardwareMonitorViewModel()).WithFailure(TranslationService, e);
            }
        }

        /// <summary>
        /// Expects the output id as a bare JSON number in the request body and echoes it back with
        /// status 200 on success.
        /// </summary>
        public async Task<IActionResult> ToggleOutput([FromBody] int id) {
            try {
                if (!IsAllowedToControlOutputs(CurrentUser())) {
                    // The rank is checked on each call; the HardwareTestActivated flag the page
                    // received is not used here.
                    return Forbid();
                }

                await InternalHardwareMonitorService.ToggleOutput(id);
                return Ok(id);
            }
            catch (Exception e) {
                // Errors come back as a 200 response with success false and the exception message,
                // so callers must read the success flag.
                return Json(new { success = false, message = e.Message });
            }
        }

        public async Task<IActionResult> ReloadSections() {
            try {
                var hwMonitorSections = await HardwareMonitorService.Get();
                // The sections are serialized to a string first, so the sections property of the
                // response holds JSON text that the client has to parse a second time.
                var returnString = System.Text.Json.JsonSerializer.Serialize(hwMonitorSections, JsonSerializerOptions);
                return Json(new { success = true, sections = returnString });
            }
            catch (Exception ex) {
                return Json(new { success = false, message = ex.Message });
            }
        }

        /// <summary>
        /// Reads property names case-insensitively, writes them in camelCase, writes enums as their
        /// names, and adds the converter from the sequences model.
        /// </summary>
        private static System.Text.Json.JsonSerializerOptions SetJsonSerializerOptions()
        {
            var jsonSerializerOptions = new System.Text.Json.JsonSerializerOptions();
            jsonSerializerOptions.PropertyNameCaseInsensitive = true;
            jsonSerializerOptions.PropertyNamingPolicy = System.Text.Json.JsonNamingPolicy.CamelCase;
            jsonSerializerOptions.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
            jsonSerializerOptions.Converters.Add(new SequenceJsonConverter());
            return jsonSerializerOptions;
        }

        /// <summary>
        /// Compares ranks in AllUserGroupsSorted: with Supervisor at index 1, Supervisor, Expert
        /// and NorlerexService pass. A group missing from the array gets -1 and is denied.
        /// </summary>
        private static bool IsAllowedToControlOutputs(UserGroup currentLevel) {
            var minLevel = Array.IndexOf(AllUserGroupsSorted, UserGroup.Supervisor);
            var currentIndex = Array.IndexOf(AllUserGroupsSorted, currentLevel);
            
            // Example: Operator has index 0, and 0 >= 1 is false, so Operator is denied.
            return currentIndex >= minLevel;
        }
        
        /// <summary>
        /// Reads the standard role claim. No role means Operator, and a role name that is not a
        /// UserGroup makes Enum.Parse throw.
        /// </summary>
        private UserGroup CurrentUser() {
            var role = HttpContext
                       .User
                       .Claims
                       .FirstOrDefault(x => x.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/role")?.Value;
            
            if (role == null) return UserGroup.Operator;
            
            return (UserGroup)System.Enum.Parse(typeof(UserGroup), role);
        }
    }
}
