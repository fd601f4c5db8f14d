/*
 * Holds the regex and replacement text applied to request paths.
 */
namespace Norlerex.Mvc.Core.CacheBurst
{
    public class CacheBurstOptions
    {
        public string Pattern { get; set; }
        public string Replace { get; set; }
    }
}
