/*
 * Holds two fixed tables keyed by V1 feature ids 1 to 15. One gives catalogue number text, with
 * several numbers joined by " / ". The other says whether the release file for that id is a
 * .tar.gz archive. Lookups for any other id return "---" and false, so ReleaseFileNameCreator then
 * ends the name in ".key".
 */
using System.Collections.Generic;

namespace Norlerex.License.Model.EzmAlgorithm.V1Algorithm
{
    public sealed class LicenseV1Dictionaries
    {
        private readonly Dictionary<int, string> LicenseIdToCatalogueNumber = new()
        {
            { 1, "201820" },
            { 2, "202698" },
            { 3, "--- / 109108" },
            { 4, "202699" },
            { 5, "202934 / 122000" },
            { 6, "383978 A / 116995" },
            { 7, "385597 A" },
            { 8, "206081" },
            { 9, "206565" },
            { 10, "206566 / 448000 / 101890" },
            { 11, "385834 A / 116316 / 118742" },
            { 12, "---" },
            { 13, "--- / 100749" },
            { 14, "---" },
            { 15, "---" }
        };

        private readonly Dictionary<int, bool> LicenseIdToBoolNeedsTarGz = new()
        {
            { 1, true },
            { 2, false },
            { 3, true },
            { 4, false },
            { 5, false },
            { 6, true },
            { 7, false },
            { 8, false },
            { 9, false },
            { 10, false },
            { 11, false },
            { 12, true },
            { 13, true },
            { 14, false },
            { 15, false }
        };

        public string GetCatalogueNumberFromUniqueId(int uniqueId)
        {
            return LicenseIdToCatalogueNumber.ContainsKey(uniqueId) ? LicenseIdToCatalogueNumber[uniqueId] : "---";
        }

        public bool GetNeedsTarGzFromUniqueId(int uniqueId)
        {
            // The && short-circuits, so the indexer runs only for a present key and an unknown id
            // cannot throw.
            return LicenseIdToBoolNeedsTarGz.ContainsKey(uniqueId) && LicenseIdToBoolNeedsTarGz[uniqueId];
        }
    }
}
