/*
 * Holds what the interface shows for a licence status: a text, a foreground brush and whether the
 * licence button is visible. Clone copies the three values into a new instance, so its text can
 * change without altering the shared original.
 */
using System.Windows.Media;

namespace Norlerex.DCON.Common.Licence.Infrastructure
{
    public class LicenceStatusUi
    {
        #region Public Properties

        public string LicenceText
        {
            get; set;
        }

        public Brush ForeGroundColor
        {
            get; set;
        }

        public bool IsLicenceButtonVisible
        {
            get; set;
        }

        #endregion Public Properties

        public LicenceStatusUi Clone()
        {
            return new LicenceStatusUi()
            {
                LicenceText = this.LicenceText,
                ForeGroundColor = this.ForeGroundColor,
                IsLicenceButtonVisible = this.IsLicenceButtonVisible
            };
        }
    }
}
