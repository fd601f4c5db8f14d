/*
 * Carries the deserialized service answer; Newtonsoft leaves any property the JSON omits at its
 * default.
 */
using System;

namespace Norlerex.Update.Client.Model
{
    public class UpdateResult
    {
        public bool HasNewerVersion { get; set; }
        public string NewestVersionNumber { get; set; }
        public string ChangeLogUrl { get; set; }
        public string BuyUrl { get; set; }

        public override string ToString()
        {
            // Only the flag and the version appear in this text, and both URLs are left out.
            return string.Format("Update available: {0}, Version Number: {1}", HasNewerVersion, NewestVersionNumber);
        }
    }
}
