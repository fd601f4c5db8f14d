using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.ADSHttp.ASTCommon.XP;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// AST12 Class to read information about the system (software and hardware) and plugins versions.
    /// </summary>
    public partial class Ast12VersionData : ASTVersionData
    {
        #region Members

        private readonly ISystemDataService SystemDataService;

        /// <summary>
        /// Gets all AST12 version entries.
        /// </summary>
        public Dictionary<string, SystemDataItem> AllVersionDataEntries
        {
            // Only entries whose key contains "version", in any letter case, are exposed. All
            // lookups below work on this filtered set.
            get => AllEntries.
             Select(x => new KeyValuePair<string, SystemDataItem>(x.Key, x.Value as SystemDataItem)).
             Where(x => x.Key.ToLower(CultureInfo.InvariantCulture).Contains("version")).
             ToDictionary(x => x.Key, y => y.Value);
        }

        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemDataService"></param>
        public Ast12VersionData(ISystemDataService systemDataService)
        {
            SystemDataService = systemDataService;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Reads the value of the given key.
        /// </summary>
        /// <param name="aPar">The key of the entry to read.</param>
        /// <param name="aReload">Reload all entries before reading value.</param>
        /// <returns></returns>
        public override string Read(string aPar, bool aReload)
        {
            // Unlike the other readers, this loads only when asked to, not when the cache is
            // empty.
            if (aReload)
            {
                Load();
            }

            // The position counts only the filtered version entries, e.g. "1" is the first key
            // containing "version".
            if (int.TryParse(aPar, out int _keyAsIndex) &&
                _keyAsIndex > 0 && _keyAsIndex <= AllVersionDataEntries.Count)
            {
                return AllVersionDataEntries.
                    ElementAt(_keyAsIndex - 1).Value.Value;
            }

            string _keyToLower = aPar.ToLower();

            // A missing key returns an empty string.
            if (!AllVersionDataEntries.ContainsKey(_keyToLower))
            {
                return string.Empty;
            }

            return AllVersionDataEntries[_keyToLower].Value;
        }
        #endregion Methods
    }
}
