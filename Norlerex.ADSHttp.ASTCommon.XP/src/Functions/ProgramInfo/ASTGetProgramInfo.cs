/*
 * Reads one program's header and step data from the controller. ReadProgramInfo appends the
 * program number to ReadPostData for a single Load, restores the original text, and waits for
 * Convert. Convert splits the reply into lines and rebuilds the ProgramInfo field from head_title,
 * head_dir, torqueunit and pNN_num / pNN_block lines. ProgramInfo is the state shared between
 * Convert and the read call, and ReadProgramInfo returns it once the wait ends.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo {
    /// <summary>
    /// Represents a class, which inherits <see cref="ASTData"/>>, to read the program info from tightening system
    /// </summary>
    public class ASTGetProgramInfo : ASTData, IASTGetProgramInfo {
        /// <summary> HTML body, stored as lines </summary>
        protected string[] Lines;

        /// <summary>
        /// Represents the complete program info for a requested program number
        /// </summary>
        private Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos.ProgramInfo ProgramInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ASTGetProgramInfo" /> class
        /// </summary>
        protected ASTGetProgramInfo() {
        }

        /// <inheritdoc />
        public ASTGetProgramInfo(string aURL, string aReadPostData) : base(aURL, aReadPostData) {
        }

        /// <summary>
        /// Reading program info
        /// </summary>
        /// <param name="progNr">Program number</param>
        /// <returns>Return value depending on concrete implementation</returns>
        public virtual object ReadProgramInfo(uint progNr) {
            var requestPostData = ReadPostData;
            // Example: a ReadPostData ending in "prog=" with progNr 5 makes the body end in
            // "prog=5". The original is restored after Load and in the catch, so the number never
            // accumulates across calls.
            ReadPostData += progNr.ToString();
            try {
                CheckBusy();
                Load();
                ReadPostData = requestPostData;
                WaitForLoaded(10000);
                return ProgramInfo;
            } catch {
                ReadPostData = requestPostData;
                throw new System.Exception("ASTCurveData: HTTP-handler is busy!");
            }
        }

        /// <inheritdoc />
        protected override void Convert(System.IO.MemoryStream ms) {
            Html = ASTData.HtmlToString(ms);
            Lines = Html.Split(new[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
            FillProgramInfo(Lines);
        }

        protected void FillProgramInfo(string[] strings) {
            ProgramInfo = new Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos.ProgramInfo();
            ProcessHeader(strings);
            ProcessProgramSteps(strings);
        }

        private void ProcessHeader(System.Collections.Generic.IEnumerable<string> strings) {
            foreach (string item in strings) {
                // Every line is offered to all three checks; if a key appears more than once, the
                // last occurrence wins.
                ProcessLineHeadTitle(item);
                ProcessLineHeadDir(item);
                ProcessLineTorqueUnit(item);
            }
        }

        private void ProcessLineHeadTitle(string item) {
            // The prefix match ignores case and does not require '=' to follow the key.
            if (item.StartsWith("head_title", System.StringComparison.OrdinalIgnoreCase)) {
                ProgramInfo.HeadTitle = Norlerex.ADSHttp.ASTCommon.XP.Functions.Common.CommonFunctions.GetStringValue(item);
            }
        }

        private void ProcessLineHeadDir(string item) {
            if (item.StartsWith("head_dir", System.StringComparison.OrdinalIgnoreCase)) {
                // The value must be an integer from 0 to 255. Anything else throws out of Convert,
                // which has no handler of its own.
                ProgramInfo.HeadDir = System.Convert.ToByte(Norlerex.ADSHttp.ASTCommon.XP.Functions.Common.CommonFunctions.GetStringValue(item), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private void ProcessLineTorqueUnit(string item) {
            if (item.StartsWith("torqueunit", System.StringComparison.OrdinalIgnoreCase)) {
                ProgramInfo.TorqueUnit = System.Convert.ToByte(Norlerex.ADSHttp.ASTCommon.XP.Functions.Common.CommonFunctions.GetStringValue(item), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private void ProcessProgramSteps(string[] strings) {
            // StepCount is the highest pNN_block number; it does not limit the loop below.
            ProgramInfo.StepCount = Norlerex.ADSHttp.ASTCommon.XP.Functions.Common.CommonFunctions.GetProgramStepCount(strings);

            // All 20 slots are scanned against every line regardless of StepCount, so Steps must
            // hold at least 20 entries. Slot i uses the two-digit label for i+1, so slot 0 reads
            // p01_num and p01_block.
            for (var i = 0; i < 20; i++) {
                foreach (string item in strings) {
                    string programNumber = Norlerex.ADSHttp.ASTCommon.XP.Functions.Common.CommonFunctions.GetProgramNumberByIndex(i);
                    // Steps[i] is passed by ref so the helpers write into the array element
                    // itself.
                    ProcessLineNum(ref ProgramInfo.Steps[i], item, "p" + programNumber + "_num");
                    ProcessLineBlock(ref ProgramInfo.Steps[i], item, "p" + programNumber + "_block");
                }
            }
        }

        private static void ProcessLineNum(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos.ProgramStep step, string item, string key) {
            if (item.StartsWith(key, System.StringComparison.OrdinalIgnoreCase)) {
                // Takes the text after '=' as a byte, so "p03_num=12" sets Number to 12.
                step.Number = System.Convert.ToByte(item.Split(new[] {'='})[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        private static void ProcessLineBlock(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfos.ProgramStep step, string item, string key) {
            if (item.StartsWith(key, System.StringComparison.OrdinalIgnoreCase)) {
                step.Block = System.Convert.ToByte(item.Split(new[] {'='})[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}
