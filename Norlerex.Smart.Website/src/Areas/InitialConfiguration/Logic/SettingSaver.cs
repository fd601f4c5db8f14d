/*
 * Saves the results of the initial-configuration wizard. Save first changes the password of the
 * user with id "admin" to the wizard's password. It then reads the general settings, sets the
 * device name and system language from the model and writes them back. ChangeLanguage performs the
 * same read-modify-write for the language alone.
 */
using Norlerex.Smart.Services.Hardware.Settings.GeneralSettings;
using Norlerex.Smart.Services.Hardware.Settings.Users;
using System.Threading.Tasks;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.Website.Areas.InitialConfiguration.ViewModels;

namespace Norlerex.Smart.Website.Areas.InitialConfiguration.Logic
{
    public class SettingSaver : ISettingSaver
    {
        #region Fields

        private readonly IGeneralSettingsService GeneralSettingsService;
        private readonly IUserService UserService;

        #endregion

        #region Constructors

        public SettingSaver(IGeneralSettingsService generalSettingsService, IUserService userService)
        {
            this.GeneralSettingsService = generalSettingsService;
            this.UserService = userService;
        }

        #endregion

        #region Methods

        public async Task Save(WizardViewModel model)
        {
            // The password change runs first. If it throws, the general settings stay unchanged;
            // if the settings save fails afterwards, the new password remains in place.
            await this.SaveUser(model);
            await this.SaveGeneralSettings(model);
        }

        private async Task SaveUser(WizardViewModel model)
        {
            await this.UserService.ChangePassword(new User() { UserId = "admin" }, model.Password);
        }

        public async Task ChangeLanguage(string language)
        {
            // Reading the stored settings first keeps their other fields when the object is
            // written back.
            var generalSetting = await this.GeneralSettingsService.GetGeneralSetting();
            generalSetting.SystemLanguage = language;
            await this.GeneralSettingsService.SaveGeneralSetting(generalSetting);
        }

        private async Task SaveGeneralSettings(WizardViewModel model)
        {
            var generalSetting = await this.GeneralSettingsService.GetGeneralSetting();
            generalSetting.DeviceName = model.DeviceName;
            generalSetting.SystemLanguage = model.SelectedLanguage;

            await this.GeneralSettingsService.SaveGeneralSetting(generalSetting);
        }

        #endregion
    }
}
