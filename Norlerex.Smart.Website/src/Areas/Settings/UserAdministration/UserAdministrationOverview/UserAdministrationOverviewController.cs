/*
 * Lists users for the Settings area, keeping only those whose user group VisibleUserGroups reports
 * as visible. Index loads all users, filters them and wraps them in the overview view model. If
 * loading fails, it shows an empty list with a failure alert. SuccessIndex and FailureIndex
 * translate a message key, run Index, and add the translated text as an alert on whatever Index
 * returned.
 */
using Norlerex.Core.Internationalisation.Language;
using Norlerex.Mvc.Core.Extensions.Alerts;
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.Settings.UserAdministration.Infrastructure.UserGroups;
using Norlerex.Smart.Website.Infrastructure.Alerts;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.Website.Areas.Settings.UserAdministration.UserAdministrationOverview;

public sealed class UserAdministrationOverviewController : SettingsBaseController
{
    private readonly IUserService UserService;
    private readonly ITranslationService TranslationService;
    private readonly VisibleUserGroups VisibleUserGroups;

    public UserAdministrationOverviewController(IUserService userService, IGeneralSettingsService generalSettingsService,
        ITranslationService translationService, VisibleUserGroups visibleUserGroups)
    {
        UserService = userService;
        TranslationService = translationService;
        VisibleUserGroups = visibleUserGroups;
    }

    public async Task<ActionResult> Index()
    {
        try
        {
            IEnumerable<User> dtoUserList = await UserService.Users();
            // Filtering happens in memory after the full user list has been fetched.
            IEnumerable<User> filteredWithoutNorlerexUsers = dtoUserList
                .Where(x => VisibleUserGroups.IsVisible(x.UserGroup));

            var viewModel = new UserAdministrationOverviewViewModel(filteredWithoutNorlerexUsers, TranslationService);

            return View("Index", viewModel);
        }
        catch (Exception ex)
        {
            // An empty list keeps the view renderable when the service throws.
            return View("Index", new UserAdministrationOverviewViewModel(new List<User>(), TranslationService))
                .WithFailure(TranslationService, ex);
        }
    }

    public async Task<ActionResult> SuccessIndex(string messageKey)
    {
        string translated = TranslationService.Translate(messageKey);
        // The success alert is added even when Index itself already produced its failure view.
        return (await Index()).WithSuccess(translated);
    }

    public async Task<ActionResult> FailureIndex(string messagekey)
    {
        string translated = TranslationService.Translate(messagekey);
        return (await Index()).WithFailure(translated);
    }
}
