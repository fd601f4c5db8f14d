/*
 * Options sent with a full default restore; only this single flag exists.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.DefaultSettings.Model
{
    public sealed class DefaultSetting
    {
        #region Properties

        /// <summary>
        /// Defaults to false, so network settings are kept unless a caller sets this.
        /// </summary>
        public bool SetDefaultNetworkSettings
        {
            get;
            set;
        } = false;
        #endregion Properties
    }
}
