/*
 * Serves the process-data overview page and the JSON actions its client script calls to read the
 * operating mode, pick and load sequences, and check who may release a part. Index builds the page
 * model through FillViewModel, which reads the sequence, general and network settings, the
 * sequence list and a new websocket token. Each JSON action catches every exception and answers
 * with success false and an error text, so the client always gets a result object. A sequence
 * reaches the client in two parts: its steps as MessagePack bytes and the rest as a JSON string,
 * with the steps list emptied before the JSON step. Release rights compare user groups by their
 * rank in the UserGroup enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Pks.Services.Hardware.Internal.ActivatableModules;
using Norlerex.Pks.Services.Hardware.Internal.Security;
using Norlerex.Pks.Services.Hardware.Internal.Security.Model;
using Norlerex.Pks.Services.Hardware.Internal.WebsocketAuth;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Sequences.Model.Sequences;
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings;
using Norlerex.Pks.Services.Hardware.Settings.NetworkSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;
using Norlerex.Pks.Services.Infrastructure.Exceptions;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using MessagePack;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Areas.ProcessData.Overview
{
    /// <summary>
    /// Body for CheckIfUserIsAllowedToReleasePart: the credentials to check, plus the identifier of
    /// the sequence whose unlocking rule applies.
    /// </summary>
    public sealed class AuthenticationPostModel
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int CurrentSequenceId { get; set;}
    }
    
    public sealed class OverviewController : ProcessDataBaseController
    {
        private readonly ITranslationService TranslationService;
        private readonly ISequenceService SequenceService;
        private readonly INetworkSettingsService NetworkSettingsService;
        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly ISequenceSettingsService SequenceSettingsService;
        private readonly IWebsocketAuthService WebsocketAuthService;
        private readonly IAuthenticationService AuthenticationService;
        private readonly IActivatableModulesService ActivatableModules;
        
        public OverviewController(
            ITranslationService translationService,
            ISequenceService sequenceService,
            INetworkSettingsService networkSettingsService,
            IGeneralSettingsService generalSettingsService,
            IWebsocketAuthService websocketAuthService,
            ISequenceSettingsService sequenceSettingsService,
            IAuthenticationService authenticationService,
            IActivatableModulesService activatableModules)
        {
            TranslationService = translationService;
            SequenceService = sequenceService;
            NetworkSettingsService = networkSettingsService;
            GeneralSettingsService = generalSettingsService;
            WebsocketAuthService = websocketAuthService;
            SequenceSettingsService = sequenceSettingsService;
            AuthenticationService = authenticationService;
            ActivatableModules = activatableModules;
        }
        
        [HttpGet]
        public async Task<IActionResult> Index()
        {
            // The model is created outside the try so the failure view still gets a model,
            // possibly only half filled if FillViewModel threw partway.
            var viewModel = new OverviewViewModel();
            try
            {
                await FillViewModel(viewModel);
                return View(nameof(Index), viewModel);
            }
            catch (Exception ex)
            {
                return View(nameof(Index), viewModel)
                       .WithFailure(TranslationService, ex);
            }
        }

        /// <summary>
        /// Reads the sequence setting on every call and tells the client whether the operator may
        /// change the active sequence and which operating mode is set.
        /// </summary>
        public async Task<IActionResult> CheckCurrentOperatingMode()
        {
            try
            {
                var currentSequenceSetting = await SequenceSettingsService.GetSequenceSetting();
                
                return Json(new
                {
                    success = true,
                    showSelection = currentSequenceSetting.IsOperatorAllowedToChangeTheActiveSequenceIdentifier,
                    operatingMode = currentSequenceSetting.OperatingMode
                });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, error = ex.Message });
            }
        }
        
        public async Task<IActionResult> CheckIfUserIsAllowedToReleasePart([FromBody]AuthenticationPostModel postModel)
        {
            try
            {
                // The sequence is loaded first, so if loading it throws, the credentials are never
                // checked.
                var currentSequence = await SequenceService.Get(postModel.CurrentSequenceId);
                var authenticationResult = await AuthenticationService.Authenticate(new UserCredentails(postModel.Username, postModel.Password));

                // The group returned by authentication is compared with the sequence's minimum
                // level for unlocking on failure.
                if (IsAllowedToReleasePart(currentSequence.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure, authenticationResult.UserGroup))
                {
                    return Json(new
                    {
                        success = true
                    });
                }

                return Json(new
                {
                    success = false,
                    error = TranslationService.Translate("UserNotAllowedToReleasePart")
                });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, error = ex.Message });
            }
        }

        /// <summary>
        /// Sets or clears the active sequence. An id of 0 clears it; any other id must name a
        /// sequence whose operating mode matches the current one.
        /// </summary>
        public async Task<IActionResult> SetSequenceAsActive([FromBody]int activeId)
        {
            try
            {
                // An id of 5 is stored as 5, while 0 is stored as null; the reads elsewhere treat
                // null and 0 alike as no active sequence.
                int? sequenceIdToSet = default(int?);
                if (activeId != 0)
                {
                    sequenceIdToSet = activeId;
                }

                var currentSequenceSetting = await SequenceSettingsService.GetSequenceSetting();
                // For 0, a placeholder sequence carrying the current mode is built, so the mode
                // check below passes and clearing is never refused.
                var sequenceToSelect = activeId == 0 ? new Sequence{ SequenceIsValidForOperationMode = currentSequenceSetting.OperatingMode} : await SequenceService.Get(activeId);

                // A sequence meant for another operating mode is rejected with a translated error,
                // and nothing is saved.
                if (sequenceToSelect.SequenceIsValidForOperationMode == currentSequenceSetting.OperatingMode)
                {
                    // Every other field is copied from the setting just read, so the saved setting
                    // differs from it only in ActiveSequenceIdentifier.
                    await SequenceSettingsService.SaveSequenceSetting(new SequenceSetting
                    {
                        ActiveSequenceIdentifier = sequenceIdToSet,
                        OperatingMode = currentSequenceSetting.OperatingMode,
                        IsOperatorAllowedToChangeTheActiveSequenceIdentifier = currentSequenceSetting.IsOperatorAllowedToChangeTheActiveSequenceIdentifier,
                        IsPartSensorPresent = currentSequenceSetting.IsPartSensorPresent,
                        IsBarCodeScannerActive = currentSequenceSetting.IsBarCodeScannerActive
                    });

                    return Json(new
                    {
                        success = true
                    });
                }

                return Json(new
                {
                    success = false,
                    error = TranslationService.Translate("SequenceHasWrongOperatingMode")
                });
            }
            catch (Exception ex)
            {
                return Json(new { success = false, error = ex.Message });
            }
        }

        /// <summary>
        /// Returns the active sequence and the current setting flags; with no active sequence, it
        /// sends a null sequence and empty step bytes.
        /// </summary>
        public async Task<IActionResult> ReloadActiveSequenceAndReturnToFrontend()
        {
            try
            {
                var sequenceSetting = await SequenceSettingsService.GetSequenceSetting();
                string? returnString = null;
                var sequenceSteps = Array.Empty<byte>();
                var isAllowedToRelease = false;
                
                // The pattern matches only a non-null value above zero, so both null and 0 mean no
                // active sequence.
                if (sequenceSetting.ActiveSequenceIdentifier is > 0)
                {
                    var currentSequence = await SequenceService.Get(sequenceSetting.ActiveSequenceIdentifier.Value);
                    // Release is allowed only when unlocking is enabled on the sequence and the
                    // signed-in user's group ranks at or above its minimum level.
                    isAllowedToRelease = currentSequence.PartUnlockingBehaviour.IsEnabled && IsAllowedToReleasePart(currentSequence.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure, CurrentUser());
                    var options = SetJsonSerializerOptions();
                    // The steps must be serialized before the list is emptied on the next line.
                    // Emptying it keeps them out of the JSON string, so the client receives them
                    // once, as bytes written into the JSON result as Base64.
                    sequenceSteps = MessagePackSerializer.Serialize(currentSequence.SequenceSteps);
                    currentSequence.SequenceSteps = new List<ISequenceStep>();
                    // The sequence goes out as an already serialized JSON string inside the JSON
                    // response, so the client has to parse it a second time.
                    returnString = JsonSerializer.Serialize(currentSequence, options);
                }

                return Json(new
                {
                    success = true,
                    sequence = returnString,
                    sequenceSteps,
                    isAllowedToRelease,
                    isAllowedToChangeSequence = sequenceSetting.IsOperatorAllowedToChangeTheActiveSequenceIdentifier,
                    operatingMode = sequenceSetting.OperatingMode,
                    isScannerActive = sequenceSetting.IsBarCodeScannerActive
                });
            }
            catch (Exception ex)
            {
                return Json(new {success = false, error = ex.Message});
            }
        }
        
        /// <summary>
        /// Builds the same payload as ReloadActiveSequenceAndReturnToFrontend but for the given id,
        /// while the setting flags still come from the stored setting.
        /// </summary>
        public async Task<IActionResult> ReloadSequenceByIdAndReturnToFrontend([FromBody]int sequenceId)
        {
            try
            {
                var sequenceSetting = await SequenceSettingsService.GetSequenceSetting();
                var currentSequence = await SequenceService.Get(sequenceId);
                var isAllowedToRelease = currentSequence.PartUnlockingBehaviour.IsEnabled && IsAllowedToReleasePart(currentSequence.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure, CurrentUser());
                var options = SetJsonSerializerOptions();
                var sequenceSteps = MessagePackSerializer.Serialize(currentSequence.SequenceSteps);
                currentSequence.SequenceSteps = new List<ISequenceStep>();
                var returnString = JsonSerializer.Serialize(currentSequence, options);
                
                return Json(new
                {
                    success = true,
                    sequence = returnString,
                    sequenceSteps,
                    isAllowedToChangeSequence = sequenceSetting.IsOperatorAllowedToChangeTheActiveSequenceIdentifier,
                    isAllowedToRelease,
                    operatingMode = sequenceSetting.OperatingMode,
                    isScannerActive = sequenceSetting.IsBarCodeScannerActive
                });
            }
            catch (Exception ex)
            {
                return Json(new {success = false, error = ex.Message});
            }
        }

        /// <summary>
        /// Builds a new options instance on each call. Camel-case names and string enums shape the
        /// JSON the client reads, while the case-insensitive flag only affects reading.
        /// </summary>
        private static JsonSerializerOptions SetJsonSerializerOptions()
        {
            return new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                Converters =
                {
                    new JsonStringEnumConverter(),
                    new SequenceJsonConverter()
                }
            };
        }
        
        /// <summary>
        /// Enum.GetValues returns the members ordered by their underlying value, so a member's
        /// index here is its rank.
        /// </summary>
        private static readonly UserGroup[] AllUserGroupsSorted = (UserGroup[])Enum.GetValues(typeof(UserGroup));
        
        /// <summary>
        /// Compares ranks, not names. With groups at indices 0, 1 and 2 and a minimum at index 1,
        /// the groups at 1 and 2 pass and the one at 0 fails. A value not defined in the enum gets
        /// index -1 and ranks below every member.
        /// </summary>
        private static bool IsAllowedToReleasePart(UserGroup minLevel, UserGroup currentLevel)
        {
            var indexMinLevel = Array.IndexOf(AllUserGroupsSorted, minLevel);
            var indexCurrentLevel = Array.IndexOf(AllUserGroupsSorted, currentLevel);
            return indexCurrentLevel >= indexMinLevel;
        }
        
        /// <summary>
        /// SetActiveSequenceIfSet has to run before the release flag is computed, because that flag
        /// reads viewModel.ActiveSequence.
        /// </summary>
        private async Task FillViewModel(OverviewViewModel viewModel)
        {
            var sequenceSettings = await SequenceSettingsService.GetSequenceSetting();

            await SetActiveSequenceIfSet(sequenceSettings, viewModel);

            var sequences = await SequenceService.GetAll();

            FillSelectableItemLists(viewModel, sequences, TranslationService);

            var generalSettings = await GeneralSettingsService.GetGeneralSetting();
            var networkSettings = await NetworkSettingsService.GetNetworkSetting();

            viewModel.ActiveSequenceIdentifier = sequenceSettings.ActiveSequenceIdentifier;
            viewModel.OperatingMode = sequenceSettings.OperatingMode;
            viewModel.IsScannerActive = sequenceSettings.IsBarCodeScannerActive;
            // HasValue is checked first, so PartUnlockingBehaviour is read only when the active
            // sequence has an identifier.
            viewModel.IsAllowedToReleasePart = viewModel.ActiveSequence.SequenceIdentifier.HasValue && IsAllowedToReleasePart(viewModel.ActiveSequence.PartUnlockingBehaviour.MinimumUserLevelForPartUnlockingOnFailure, CurrentUser());
            viewModel.IsAllowedToChangeSequence = sequenceSettings.IsOperatorAllowedToChangeTheActiveSequenceIdentifier;
            viewModel.DeviceName = generalSettings.DeviceName;
            viewModel.IsOperatingSystemWindows = OperatingSystem.IsWindows();

            // Only a static network setting carries an address; for any other setting type
            // IpAddress stays null.
            if (networkSettings is NetworkSettingStatic settingStatic)
            {
                viewModel.IpAddress = settingStatic.IpAddress;
            }
            
            // Every page load creates a new websocket token.
            viewModel.Token = await WebsocketAuthService.CreateANewToken();
        }

        /// <summary>
        /// Loads the active sequence with its steps list emptied; without an active sequence an
        /// empty Sequence is set, so ActiveSequence is never null afterwards.
        /// </summary>
        private async Task SetActiveSequenceIfSet(SequenceSetting sequenceSettings, OverviewViewModel viewModel)
        {
            if (sequenceSettings.ActiveSequenceIdentifier is > 0)
            {
                viewModel.ActiveSequence = await SequenceService.Get(sequenceSettings.ActiveSequenceIdentifier.Value);
                viewModel.ActiveSequence.SequenceSteps = new List<ISequenceStep>();
            }
            else
            {
                viewModel.ActiveSequence = new Sequence();
            }
        }

        /// <summary>
        /// Returns only the MessagePack-encoded steps of the given sequence.
        /// </summary>
        public async Task<IActionResult> GetActiveSequenceAsBytes([FromBody] int activeSequenceId)
        {
            try
            {
                var sequence = await SequenceService.Get(activeSequenceId);
                var sequenceSteps = MessagePackSerializer.Serialize(sequence.SequenceSteps);
                return Json(new
                {
                    success = true,
                    sequenceSteps
                });
            }
            catch (GatewayFailedException ex)
            {
                // A gateway failure reports its error description instead of the exception
                // message; this catch has to stay ahead of the general one.
                return Json(new { success = false, error = ex.Error.Description});
            }
            catch (Exception ex)
            {
                return Json(new { success = false, error = ex.Message});
            }
        }

        /// <summary>
        /// Orders the dropdown by SequenceNumber, with missing numbers first. A sequence numbered 3
        /// and named Housing shows as "3: Housing", while a missing or non-positive number shows
        /// the name alone.
        /// </summary>
        private static void FillSelectableItemLists(OverviewViewModel model, List<Sequence> sequenceList, ITranslationService translationService)
        {

            model.SelectableSequences = sequenceList.OrderBy(x => x.SequenceNumber)
                .Select(n =>
                {
                    var sequenceNumberString = n.SequenceNumber > 0 ? $"{n.SequenceNumber}: {n.ProductName}" : n.ProductName;
                    // The option value is the identifier as text; a null identifier gives an empty
                    // string.
                    return new SelectListItem{Value = n.SequenceIdentifier.ToString(), Text = sequenceNumberString};
                }).ToList();

            // The no-sequence entry goes first with the value "0", which SetSequenceAsActive
            // treats as clearing the active sequence.
            model.SelectableSequences.Insert(0, new SelectListItem(translationService.Translate("NoSequenceActive"), "0"));
        }
        
        /// <summary>
        /// Without a role claim the user counts as Operator; a role text that is not a UserGroup name
        /// makes Enum.Parse throw.
        /// </summary>
        public UserGroup CurrentUser()
        {
            // Takes the first claim of the standard role claim type, so when the user has several
            // roles only the first one counts.
            var role = HttpContext.User.Claims.FirstOrDefault(x => x.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/role")?.Value;
            
            if (role == null) return UserGroup.Operator;
            
            return Enum.Parse<UserGroup>(role);
        }
    }
}
