using System.Collections.Generic;
using System.Linq;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemData.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST10;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// AST12 Class to read information about the system.
    /// </summary>
    public sealed partial class Ast12SystemData : AST10SystemData
    {

        #region Members

        private readonly ISystemDataService SystemDataService;

        /// <summary>
        /// Gets all the AST12 system data entries.
        /// </summary>
        public Dictionary<string, SystemDataItem> AllSystemDataEntries
        {
            // Builds a new typed copy on every access. Entries whose value is not a SystemDataItem
            // end up as null values.
            get => AllEntries.
             Select(x => new KeyValuePair<string, SystemDataItem>(x.Key, x.Value as SystemDataItem)).
             ToDictionary(x => x.Key, y => y.Value);
        }

        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemDataService"></param>
        public Ast12SystemData(ISystemDataService systemDataService)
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
            // Loads on request, or lazily when nothing has been loaded yet.
            if (aReload || !AllEntries.Any())
            {
                Load();
            }

            // A numeric key is a 1-based position in dictionary enumeration order, e.g. "2"
            // returns the second entry's value.
            if (int.TryParse(aPar, out int _keyAsIndex) && _keyAsIndex > 0 &&
                _keyAsIndex <= AllEntries.Count)
            {
                return AllSystemDataEntries.
                    ElementAt(_keyAsIndex - 1).Value.Value;
            }

            // Keys are stored lowercase, so lookup is case-insensitive. A key that is not found
            // yields an empty string, not an exception.
            string _keyToLower = aPar.ToLower(System.Globalization.CultureInfo.InvariantCulture);

            if (!AllEntries.ContainsKey(_keyToLower))
            {
                return string.Empty;
            }

            return AllSystemDataEntries[_keyToLower].Value;
        }

        /// <summary>
        /// Writes the value for the key for the respective AST 12 controller.
        /// </summary>
        /// <param name="aPar">The key of the data entry.</param>
        /// <param name="aVal">The value of the data entry.</param>
        /// <returns></returns>
        public override bool Write(string aPar, string aVal)
        {
            throw new System.NotImplementedException("Ast12SystemData.Write is not supported for AST 12 Controllers.");
        }
        #endregion Methods
    }
}
