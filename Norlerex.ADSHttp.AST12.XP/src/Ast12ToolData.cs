using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolData.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.DCON.Common.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.DCON.Server.Structs;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// AST12 Class to read informations about the system tools.
    /// </summary>
    public sealed partial class Ast12ToolData : ASTToolData
    {
        #region Members

        private readonly IToolDataService ToolDataService;

        /// <summary>
        /// Gets all the AST12 tool data entries.
        /// </summary>
        public Dictionary<string, ToolDataItem> AllToolDataEntries
        {
            // Built anew on each access. Values that are not ToolDataItem become null.
            get => AllEntries.
             Select(x => new KeyValuePair<string, ToolDataItem>(x.Key, x.Value as ToolDataItem)).
             ToDictionary(x => x.Key, y => y.Value);
        }

        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toolDataService"></param>
        public Ast12ToolData(IToolDataService toolDataService)
        {
            ToolDataService = toolDataService;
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
            // Reloads when asked to, or when the cache is still empty.
            if (aReload || !AllEntries.Any())
            {
                Load();
            }

            // Numeric keys select an entry by 1-based position, e.g. "1" returns the first entry.
            if (int.TryParse(aPar, out int _keyAsIndex) && _keyAsIndex > 0 &&
                _keyAsIndex <= AllEntries.Count)
            {
                return AllToolDataEntries.
                    ElementAt(_keyAsIndex - 1).Value.Value;
            }

            // Lookup ignores case because keys are held lowercase. An unknown key returns an empty
            // string.
            string _keyToLower = aPar.ToLower(CultureInfo.InvariantCulture);

            if (!AllEntries.ContainsKey(_keyToLower))
            {
                return string.Empty;
            }

            return AllToolDataEntries[_keyToLower].Value;
        }

        /// <summary>
        /// Writes a value to a tool data settingitem in plc
        /// </summary>
        /// <param name="data">The required information to write the value: entry key, value</param>
        /// <returns></returns>
        public override AdsErrorCode WriteValue(ST_StringKeyValuePair data)
        {
            // The key is lowercased to match the stored keys. No reload happens here, so only
            // entries already loaded can be written.
            if (!AllEntries.TryGetValue(data.Key.ToLower(CultureInfo.InvariantCulture), out object toolDataProp))
            {
                return AdsErrorCode.DeviceSymbolNotFound;
            }
            // The key exists but holds something other than a tool data item.
            if (!(toolDataProp is ToolDataItem toolDataItemToWrite))
            {
                return AdsErrorCode.InternalError;
            }
            // The permission check comes before any change, so a denied write leaves the cached
            // value untouched.
            if (!toolDataItemToWrite.IsEditableForCurrentUser)
            {
                return AdsErrorCode.DeviceAccessDenied;
            }
            // The cached entry is updated, so later reads without reload return the new value.
            toolDataItemToWrite.Value = data.Value;
            // Blocks until the service has saved the item.
            AsyncHelper.RunSync(() => ToolDataService.SaveToolDataItem(toolDataItemToWrite));
            return AdsErrorCode.NoError;
        }
        #endregion Methods
    }
}
