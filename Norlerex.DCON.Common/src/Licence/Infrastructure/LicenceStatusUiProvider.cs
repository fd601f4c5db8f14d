/*
 * Turns a licence status into display settings from a table built in the constructor with one
 * entry per status. Entries are shared instances returned as they are, except for the active grace
 * period. That entry's text holds a {0} placeholder, so it is cloned and the remaining demo days
 * from the licence provider are formatted into the copy.
 */
using Norlerex.DCON.Common.Licence.Infrastructure.LicenceProvider;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;

namespace Norlerex.DCON.Common.Licence.Infrastructure
{
    public class LicenceStatusUiProvider
    {
        private readonly IDefaultLicenceProvider DefaultLicenceProvider;

        private readonly Dictionary<LicenceStatus, LicenceStatusUi> Mapping = new Dictionary<LicenceStatus, LicenceStatusUi>();

        public LicenceStatusUiProvider(IDefaultLicenceProvider defaultLicenceProvider)
        {
            DefaultLicenceProvider = defaultLicenceProvider;

            Add(LicenceStatus.None, "No licence found.", Brushes.Red, true);
            Add(LicenceStatus.Licenced, "Licenced.", Brushes.Green, false);
            Add(LicenceStatus.GracePeriodExpired, "Demo version expired. Please licence the software.", Brushes.Red, true);
            Add(LicenceStatus.GracePeriodActive, "Demo version expires in {0} days.", Brushes.Red, true);
        }

        private void Add(LicenceStatus licenced, string text, Brush foreGround, bool isLicenceButtonActive)
        {
            Mapping.Add(licenced, new LicenceStatusUi()
            {
                ForeGroundColor = foreGround,
                LicenceText = text,
                IsLicenceButtonVisible = isLicenceButtonActive
            });
        }

        public LicenceStatusUi Get(LicenceStatus licenceStatus, AvailableProducts product)
        {
            // A status missing from the table throws KeyNotFoundException.
            var result = Mapping[licenceStatus];

            if (licenceStatus != LicenceStatus.GracePeriodActive)
            {
                return result;
            }

            // Cloning keeps the shared template's placeholder; formatting it in place would lose
            // the {0} after the first call.
            var copy = result.Clone();

            var remaining = this.DefaultLicenceProvider.GetRemainingDays(product);

            // With 21 days left the text reads "Demo version expires in 21 days."; the count can
            // be zero or negative once the demo has run out.
            copy.LicenceText = string.Format(CultureInfo.InvariantCulture, copy.LicenceText, remaining);

            return copy;
        }
    }
}
