/*
 * Wraps a final value by taking its Header and Data lists and reads a process type from the Data
 * cell whose header starts with "#110_", matching that text against known fastener phrases.
 */
using nCommonInterfaces;
using System.Linq;

namespace Norlerex.FFS.Chart
{
    public class GraphFinalValue : iFinalValue
    {
        public GraphFinalValue(iFinalValue fv)
        {
            this.Header = fv.Header;
            this.Data = fv.Data;
        }

        /// <summary>
        /// Finds the process type from the first header starting with "#110_". The value at the
        /// same index in Data is used, so Header and Data must line up.
        /// </summary>
        internal ProcesTypes GetProcessType()
        {
            // Stays Unknown when no header starts with "#110_" or when the text contains none of
            // the three phrases.
            ProcesTypes rt = ProcesTypes.Unknown;
            if(this.Header.Any(item => item.StartsWith("#110_")))
            {
                var processTypeText = this.Data[this.Header.FindIndex(item => item.StartsWith("#110_"))];
                // The phrase may appear anywhere in the text; for example, "Threaded Fastener M8"
                // gives FlowForm.
                if(System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(processTypeText.ToLower(), "threaded fastener", System.Globalization.CompareOptions.IgnoreCase) >= 0)
                {
                    rt = ProcesTypes.FlowForm;
                }
                else if(System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(processTypeText.ToLower(), "push fastener plus", System.Globalization.CompareOptions.IgnoreCase) >= 0)
                {
                    // "push fastener plus" must be tested before "push fastener", which is part of
                    // it; otherwise "Push Fastener Plus" would become FlowPush.
                    rt = ProcesTypes.FlowPusPlus;
                }
                else if(System.Globalization.CultureInfo.CurrentCulture.CompareInfo.IndexOf(processTypeText.ToLower(), "push fastener", System.Globalization.CompareOptions.IgnoreCase) >= 0)
                {
                    rt = ProcesTypes.FlowPush;
                }
            }

            return rt;
        }
    }
}
