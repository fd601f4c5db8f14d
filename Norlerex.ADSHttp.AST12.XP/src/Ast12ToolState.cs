using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState;
using Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.ToolState.ToolStateService;

namespace Norlerex.ADSHttp.AST12.XP
{
    /// <summary>
    /// AST12 Class to read infomations about the system tool status.
    /// </summary>
    public sealed partial class Ast12ToolState : ASTToolState
    {
        #region Members

        /// <summary>
        /// Slot of the device whose tool state is read; it is passed on every load.
        /// </summary>
        private readonly uint DeviceSlot;
        private readonly IToolStateService ToolStateService;

        /// <summary>
        /// Gets all the AST12 tool state data entries.
        /// </summary>
        public Dictionary<string, ToolStateItem> AllToolStateEntries
        {
            get => AllEntries.
             Select(x => new KeyValuePair<string, ToolStateItem>(x.Key, x.Value as ToolStateItem)).
             ToDictionary(x => x.Key, y => y.Value);
        }

        #endregion Members

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="slot"></param>
        /// <param name="toolStateService"></param>
        public Ast12ToolState(uint slot, IToolStateService toolStateService)
        {
            DeviceSlot = slot;
            ToolStateService = toolStateService;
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
            if (aReload || !AllEntries.Any())
            {
                // Loads for this device's slot with a fixed second argument of 0.
                Load(DeviceSlot, 0);
            }

            // Only named keys are supported here, with no lookup by numeric position. Matching
            // ignores case, and a missing key returns an empty string.
            string _keyToLower = aPar.ToLower(CultureInfo.InvariantCulture);

            if (!AllEntries.ContainsKey(_keyToLower))
            {
                return string.Empty;
            }

            return AllToolStateEntries[_keyToLower].Value;
        }
        #endregion Methods
    }
}
