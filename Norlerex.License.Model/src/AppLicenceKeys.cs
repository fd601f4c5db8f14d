/*
 * Holds a licence's request, unlock and shutoff keys; IsEmpty is true when the request or unlock
 * key is null, empty or whitespace, and the shutoff key plays no part.
 */
namespace Norlerex.License.Model
{
    public class AppLicenceKeys
    {
        public string RequestKey { get; set; }
        public string UnlockKey { get; set; }
        public string ShutoffKey { get; set; }

        public bool IsEmpty => string.IsNullOrWhiteSpace(RequestKey) || string.IsNullOrWhiteSpace(UnlockKey);

        public override string ToString()
        {
            return $"Request: '{RequestKey}', Unlock: '{UnlockKey}', Shutoff: '{ShutoffKey}'";
        }
    }
}
