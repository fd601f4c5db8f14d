/*
 * Recognises V2 keys as five dash-separated groups of eight characters; a null key throws
 * NullReferenceException at Split.
 */
using System.Linq;

namespace Norlerex.License.Model.EzmAlgorithm.V2Algorithm
{
    public class EzmLicenseV2Format
    {
        public bool IsV2Key(string key)
        {
            string[] splittedKey = key.Split('-');
            if (splittedKey.Length == 5)
            {
                return splittedKey.All(x => x.Length == 8);
            }

            return false;
        }
    }
}
