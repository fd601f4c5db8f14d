/*
 * Formats and recognises the V1 key shape of four dash-separated groups of eight characters.
 * GroupKey cuts the first 32 characters into such groups and drops any beyond them; null or empty
 * input yields "", and fewer than 32 characters makes Substring throw. IsV1Key checks only the
 * group count and lengths, not the characters.
 */
using System.Linq;
using System.Text;

namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm
{
    public class EzmLicenseV1Format
    {
        public string GroupKey(string lic)
        {
            StringBuilder retVal = new();
            if (!string.IsNullOrEmpty(lic))
            {
                for (int j = 0; j < 32; j += 8)
                {
                    if (j != 0)
                    {
                        retVal.Append("-");
                    }

                    retVal.Append(lic.Substring(j, 8));
                }
            }

            return retVal.ToString();
        }

        public bool IsV1Key(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }

            string[] splittedKey = key.Split('-');
            if (splittedKey.Length == 4)
            {
                return splittedKey.All(x => x.Length == 8);
            }

            return false;
        }
    }
}
