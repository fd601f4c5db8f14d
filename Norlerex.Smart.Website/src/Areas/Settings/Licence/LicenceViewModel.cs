/*
 * Holds licence state for the licence page. The test-licence fields are filled only when the
 * runtime is not licenced; otherwise they keep their defaults.
 */
using System;

namespace Norlerex.Smart.Website.Areas.Settings.Licence
{
    public class LicenceViewModel
    {

        public LicenceViewModel()
        {

        }

        public bool IsRuntimeLicenced { get; set; }

        public string RuntimeLicencedFor { get; set; }

        public bool IsTestLicence { get; set; }
        public int DaysRemainingInTestLicence { get; set; }

        public DateTime TestsRemainingUntil { get; set; }
    }
}
