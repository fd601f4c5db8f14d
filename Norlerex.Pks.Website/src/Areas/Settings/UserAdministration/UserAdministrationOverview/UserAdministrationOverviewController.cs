/*
 * Builds the user administration list page. Index reads all users from the user service, keeps
 * only those whose group VisibleUserGroups reports as visible, and renders them through the Index
 * view. SuccessIndex and FailureIndex reuse Index and add a translated alert to its result, so an
 * alert key passed in the request appears on a freshly loaded list.
 */
using Norlerex.Pks.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Pks.Services.Hardware.Settings.Users;
using Norlerex.Pks.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Pks.Website.Infrastructure.Alerts;
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.Pks.Website.Areas.Settings.UserAdministration.UserAdministrationOverview
{
    public sealed class UserAdministrationOverviewController : SettingsBaseController
    {
        private readonly IUserService UserService;
        private readonly ITranslationService TranslationService;
        private readonly VisibleUserGroups VisibleUserGroups;

        public UserAdministrationOverviewController(IUserService userService,
            IGeneralSettingsService generalSettingsService,
            ITranslationService translationService,
            VisibleUserGroups visibleUserGroups)
        {
            UserService = userService;
            TranslationService = translationService;
            VisibleUserGroups = visibleUserGroups;
        }

        public async Task<ActionResult> Index()
        {
            try
            {
                var dtoUserList = await UserService.Users();
                // Where is lazy, so IsVisible runs when the view model constructor enumerates the
                // sequence; that is still inside this try, so a failure there is also caught
                // below.
                var filteredWithoutNorlerexUsers = dtoUserList.Where(c => VisibleUserGroups.IsVisible(c.UserGroup));
                var viewModel = new UserAdministrationOverviewViewModel(filteredWithoutNorlerexUsers, TranslationService);
                return View("Index", viewModel);
            }
            catch (Exception ex)
            {
                // On any failure the page still renders, with an empty user list and a failure
                // alert built from the exception.
                return View("Index", new UserAdministrationOverviewViewModel(Enumerable.Empty<Norlerex.Pks.Services.Hardware.Settings.Users.Model.User>(), TranslationService)).WithFailure(TranslationService, ex);
            }
        }

        /// <summary>
        /// The key is translated first; the alert is then added to whatever Index returned,
        /// including its empty-list fallback.
        /// </summary>
        public async Task<ActionResult> SuccessIndex(string messageKey)
        {
            var translated = TranslationService.Translate(messageKey);

            return (await Index()).WithSuccess(translated);
        }

        public async Task<ActionResult> FailureIndex(string messagekey)
        {
            var translated = TranslationService.Translate(messagekey);

            return (await Index()).WithFailure(translated);
        }
    }
}
