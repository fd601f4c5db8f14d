/*
 * Turns a value given as a German-culture date string or as a DateTime into a manual date-time
 * setting and saves it through the injected date-time settings service. SetSystemTime runs the
 * asynchronous save through a synchronous helper and returns true afterwards. It returns false for
 * unusable input, and also on any exception, which it logs together with the raw value.
 */
using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings;
using Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DateTimeSettings.Model;
using System.Globalization;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// AST12 class to set date and time of the system.
    /// </summary>
    public sealed class Ast12SetTimeData : ASTSetTimeData
    {
        #region Members

        private readonly IDateTimeSettingsService DateTimeSettingsService;

        #endregion Members

        #region Constructor
        /// <summary>
        ///  Ast12SetTimeData
        /// </summary>
        /// <param name="dateTimeSettingsService"></param>
        public Ast12SetTimeData(IDateTimeSettingsService dateTimeSettingsService)
        {
            DateTimeSettingsService = dateTimeSettingsService;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the system date and time.
        /// </summary>
        /// <param name="datetime">Date and time to set.</param>
        /// <returns></returns>
        public override bool SetSystemTime(object datetime)
        {
            try
            {
                DateTime parsedDateTime = default;

                if (datetime is string s &&
                    !string.IsNullOrEmpty(s))
                {
                    // The de-DE culture reads the day before the month, with dots between the
                    // parts; a string that does not parse throws FormatException, which the catch
                    // below turns into false.
                    parsedDateTime = DateTime.Parse(s, new CultureInfo("de-DE"));
                }

                // A DateTime argument is used as it is; any other type, null or an empty string
                // leaves parsedDateTime at its default.
                if (datetime is DateTime dateTime)
                {
                    parsedDateTime = dateTime;
                }

                // The default value doubles as "nothing parsed", so an input equal to
                // DateTime.MinValue is rejected here as well.
                if (parsedDateTime == default)
                {
                    return false;
                }

                DateTimeSetting dateTimeSettings = new DateTimeSetting()
                {
                    DateTimeSetBy = DateTimeMode.Manual,
                    CurrentDateTime = parsedDateTime,
                };

                // Wraps the asynchronous save so that this synchronous override can call it and
                // return a plain bool.
                AsyncHelper.RunSync(async () =>
                {
                    await DateTimeSettingsService.SaveDateTimeSetting(dateTimeSettings);
                });

                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError($"[AST12SetTimeData.SetSystemTime] Exception: {ex.Message} value:'{datetime}'");
                return false;
            }
        }
        #endregion
    }
}
