/*
 * Reads the extended program info of one program and fills a ProgramInfoEx object from the
 * key=value lines of the reply. ReadProgramInfoEx remembers the requested number, appends it to
 * ReadPostData for one Load, and waits. Convert splits the reply, checks and removes the program=
 * line, and passes the rest to FillProgramInfo. Header and step parsing both remove the lines they
 * consume from the shared Lines list, so later passes scan fewer lines. Each step's numbered
 * values are mapped to struct fields through KnownStepTypesNumberMatchingList and reflection.
 */
namespace Norlerex.ADSHttp.ASTCommon.XP.Functions.ProgramInfo {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Norlerex.ADSHttp.ASTCommon.XP.Functions.Common;
    using Norlerex.Common;
    using Norlerex.DCON.Server;

    /// <summary>
    /// Represents a class, which inherits <see cref="ASTData"/>>, to read the extended program info from tightening system
    /// </summary>
    public class ASTGetProgramInfoEx : ASTData, IASTGetProgramInfoEx {
        /// <summary>
        /// Set before each request so that SanityCheckProgramNumber can compare it with the
        /// program= value in the reply.
        /// </summary>
        private uint RequestedProgramNumber;

        /// <summary> HTML body, stored as lines </summary>
        protected List<string> Lines;

        /// <summary>
        /// Represents the complete program info for a requested program number
        /// </summary>
        private Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramInfoEx ProgramInfoEx;

        /// <summary>
        /// Initializes a new instance of the <see cref="ASTGetProgramInfoEx" /> class
        /// </summary>
        protected ASTGetProgramInfoEx() {
        }

        /// <inheritdoc />
        public ASTGetProgramInfoEx(string aURL, string aReadPostData) : base(aURL, aReadPostData) {
        }

        /// <summary>
        /// Reading extended program info
        /// </summary>
        /// <param name="progNr">Program number</param>
        /// <returns>Return value depending on concrete implementation</returns>
        public virtual object ReadProgramInfoEx(uint progNr) {
            RequestedProgramNumber = progNr;
            var requestPostData = ReadPostData;
            ReadPostData = $"{ReadPostData}{progNr}";
            try {
                // Cleared so that a reply Convert rejects, or no reply at all, makes the call
                // return null rather than the previous program's data.
                ProgramInfoEx = null;
                CheckBusy();
                Load();
                // ReadPostData is put back straight after Load, and again in the catch, so the
                // number is never left appended.
                ReadPostData = requestPostData;
                WaitForLoaded(10000);

                return ProgramInfoEx;
            } catch {
                ReadPostData = requestPostData;
                throw new InvalidOperationException("ASTGetProgramInfoEx: HTTP-handler is busy!");
            }
        }

        /// <inheritdoc />
        protected override void Convert(System.IO.MemoryStream ms) {
            Html = ASTData.HtmlToString(ms);
            // Empty lines are dropped. The result is a list because the parsing steps below shrink
            // it as they consume lines.
            Lines = Html.Split(new[] {"\n"}, StringSplitOptions.RemoveEmptyEntries).ToList();

            // The check removes every program= line from Lines through the ref parameter. Fewer
            // than two remaining lines, or a failed check, leave ProgramInfoEx null.
            if (!SanityCheckProgramNumber(ref Lines) || !Lines.Any() || Lines.Count < 2) {
                return;
            }

            FillProgramInfo(Lines);
        }

        private bool SanityCheckProgramNumber(ref List<string> lines) {
            // Find yields null when no line starts with program=.
            var programLine = lines.Find(item => item.StartsWith("program=", StringComparison.OrdinalIgnoreCase));
            if (programLine.IsNullOrEmpty()) {
                return false;
            }

            // The reply's program number must fit a byte, or this conversion throws out of
            // Convert.
            var responseProgramNumber = System.Convert.ToByte(programLine.Split(new[] {'='})[1], CultureInfo.InvariantCulture);

            lines.RemoveAll(item => item.StartsWith("program=", StringComparison.OrdinalIgnoreCase));

            // A mismatch is only logged; the reply is still accepted and parsed as if it were the
            // requested program.
            if (RequestedProgramNumber != responseProgramNumber) {
                Logger.LogError(
                                $"ERROR: Request for program number '{RequestedProgramNumber}'" +
                                $" but AST sent infos for program number '{responseProgramNumber}'");
            }

            return true;
        }

        protected void FillProgramInfo(List<string> strings) {
            // A fresh ProgramInfoEx is created before parsing, so nothing from an earlier reply
            // carries over.
            ProgramInfoEx = new Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramInfoEx();
            ProcessHeader(strings);
            ProcessProgramSteps(strings);
        }

        private void ProcessHeader(List<string> strings) {
            var itemsToRemove = new List<string>();
            // One flag per header key, in the order title, direction, feed, torque unit. Once a
            // flag is set, later lines for that key are ignored.
            var dataFound = new List<bool> {false, false, false, false};

            foreach (string item in strings) {
                if (!dataFound[0] && ProcessLineHeadTitle(item)) {
                    itemsToRemove.Add(item);
                    dataFound[0] = true;
                    continue;
                }

                if (!dataFound[1] && ProcessLineHeadDir(item)) {
                    itemsToRemove.Add(item);
                    dataFound[1] = true;
                    continue;
                }

                if (!dataFound[2] && ProcessLineHeadFeed(item)) {
                    itemsToRemove.Add(item);
                    dataFound[2] = true;
                    continue;
                }

                // This branch has no continue, so the all-found test runs immediately after the
                // torque unit line is taken.
                if (!dataFound[3] && ProcessLineTorqueUnit(item)) {
                    itemsToRemove.Add(item);
                    dataFound[3] = true;
                }

                // Stops once all four keys are found. The first three branches skip this test
                // through continue, so the stop happens on a torque unit line or on a later line
                // that matched nothing.
                if (dataFound.TrueForAll(x => x.Equals(true))) {
                    break;
                }
            }

            // Every line equal in text to a consumed one is removed from the list passed in, which
            // is Lines itself. Later lines for the same key with different text remain for the
            // step pass.
            strings.RemoveAll(x => itemsToRemove.Contains(x));
        }

        private bool ProcessLineHeadTitle(string item) {
            if (!item.StartsWith("head_title", StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            ProgramInfoEx.HeadTitle = CommonFunctions.GetStringValue(item);
            return true;
        }

        private bool ProcessLineHeadDir(string item) {
            if (!item.StartsWith("head_dir", StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            // head_dir, head_feed and torqueunit must be integers from 0 to 255, or the conversion
            // throws out of Convert.
            ProgramInfoEx.HeadDir = System.Convert.ToByte(CommonFunctions.GetStringValue(item), CultureInfo.InvariantCulture);
            return true;
        }

        private bool ProcessLineHeadFeed(string item) {
            if (!item.StartsWith("head_feed", StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            ProgramInfoEx.HeadFeed = System.Convert.ToByte(CommonFunctions.GetStringValue(item), CultureInfo.InvariantCulture);
            return true;
        }

        private bool ProcessLineTorqueUnit(string item) {
            if (!item.StartsWith("torqueunit", StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            ProgramInfoEx.TorqueUnit = System.Convert.ToByte(CommonFunctions.GetStringValue(item), CultureInfo.InvariantCulture);
            return true;
        }

        private void ProcessProgramSteps(List<string> strings) {
            // StepCount is the highest pNN_block number, not the count of block lines. If
            // p05_block exists but p02_block does not, five steps are still parsed.
            ProgramInfoEx.StepCount = CommonFunctions.GetProgramStepCount(strings);

            ushort currentIterationCount = ProgramInfoEx.StepCount;

            // At most the first 20 slots are filled, while StepCount itself keeps the larger
            // value.
            if (ProgramInfoEx.StepCount > 20) {
                currentIterationCount = 20;
            }

            for (var i = 0; i < currentIterationCount; i++) {
                // Each public field that SetMemberValueByName does not skip is reset from -1
                // before the reply's values are applied.
                InitAllMembersToDefaultValue(ref ProgramInfoEx.Steps[i]);

                var blockFound = false;
                var numFound = false;

                // strings.Count is read again on each pass because lines are removed inside this
                // loop.
                for (var j = 0; j < strings.Count; j++) {
                    string item = strings[j];
                    string programNumber = CommonFunctions.GetProgramNumberByIndex(i);

                    // A matched block line is removed from the list, and j is stepped back so the
                    // line that moved into position j is not skipped.
                    if (!blockFound && ProcessLineBlock(ref ProgramInfoEx.Steps[i], item, "p" + programNumber + "_block")) {
                        strings.RemoveAll(x => x == item);
                        j--;
                        blockFound = true;
                        continue;
                    }

                    // The num line is handled the same way. ProcessLineNum also refuses when the
                    // step's Number is already non-zero.
                    if (!numFound && ProcessLineNum(ref ProgramInfoEx.Steps[i], item, "p" + programNumber + "_num")) {
                        strings.RemoveAll(x => x == item);
                        j--;
                        numFound = true;
                        continue;
                    }

                    // Any line not taken as this step's block or num goes to the numbered-value
                    // parser, which ignores keys of other steps because the step label is part of
                    // the key.
                    ProcessAllOtherValues(ref ProgramInfoEx.Steps[i], programNumber, item);
                }
            }
        }

        private static bool ProcessLineNum(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx step, string item, string key) {
            // A non-zero Number is kept, so only a step whose Number is still 0 takes the value
            // from the first matching line.
            if (step.Number != 0 || !item.StartsWith(key, StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            step.Number = System.Convert.ToByte(item.Split(new[] {'='})[1], CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// Same rule as for Number: Block is set only while it is 0, and "p02_block=3" sets Block
        /// to 3.
        /// </summary>
        private static bool ProcessLineBlock(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx step, string item, string key) {
            if (step.Block != 0 || !item.StartsWith(key, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            step.Block = System.Convert.ToByte(item.Split(new[] {'='})[1], CultureInfo.InvariantCulture);
            return true;
        }

        private static void ProcessAllOtherValues(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx step, string programNumber, string line) {
            // Instead of asking for known values, we try to read all existing known values
            // The problem is, that no names are given for these kind of values.
            // The keyformat in the line is "p<program number>_<value number>=", for example: p04_34=0
            for (byte keyNumber = 1; keyNumber <= KnownStepTypesNumberMatchingList.Count; keyNumber++) {
                // Returns as soon as a number in this range is not in the table.
                if (!KnownStepTypesNumberMatchingList.ContainsKey(keyNumber)) {
                    return;
                }

                var key = $"p{programNumber}_{keyNumber}=";
                if (!line.Contains(key) || !KnownStepTypesNumberMatchingList.TryGetValue(keyNumber, out var attributeDescription)) {
                    continue;
                }

                // Example: "p04_34=0" with programNumber "04" matches number 34 (0x22, TrshldVal)
                // and sets that field to 0.0 in its own type. The text after '=' is parsed with
                // invariant culture, so '.' is the decimal separator.
                var value = System.Convert.ToDouble(line.Split(new[] {'='})[1], CultureInfo.InvariantCulture);
                CommonFunctions.SetMemberValueByName(ref step, attributeDescription, value);
                // A line fills at most one field, the first table entry whose key it contains.
                return;
            }
        }

        /// <summary>
        /// Uses the same list of public instance fields that SetMemberValueByName looks up. It
        /// passes -1 as a double for each field to be converted to that field's type, and byte
        /// fields are left as they are.
        /// </summary>
        private static void InitAllMembersToDefaultValue(ref Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx stepData) {
            FieldInfo[] structMemberVariables = typeof(Norlerex.ADSHttp.ASTCommon.XP.Structs.ProgramInfoEx.ProgramStepEx).GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (var member in structMemberVariables) {
                CommonFunctions.SetMemberValueByName(ref stepData, member.Name, (double) -1);
            }
        }

        /// <summary>
        /// Maps the value number in pNN_&lt;number&gt;= keys to the ProgramStepEx field it fills.
        /// The names must match public field names exactly, because SetMemberValueByName skips any
        /// name it cannot find.
        /// </summary>
        private static readonly Dictionary<byte, string> KnownStepTypesNumberMatchingList = new Dictionary<byte, string> {
                                                                                                                             {0x01, "TimeMaxScrd"},
                                                                                                                             {0x02, "TqShutOff"},
                                                                                                                             {0x03, "TqMin"},
                                                                                                                             {0x04, "TqMax"},
                                                                                                                             {0x05, "TqTrshld"},
                                                                                                                             {0x06, "AnShutOff"},
                                                                                                                             {0x07, "AnMin"},
                                                                                                                             {0x08, "AnMax"},
                                                                                                                             {0x09, "TqHoldTime"},
                                                                                                                             {0x0A, "Speed"},
                                                                                                                             {0x0B, "TypeFinVal"},
                                                                                                                             {0x0C, "MaxWaitTime"},
                                                                                                                             {0x0D, "InputNo"},
                                                                                                                             {0x0E, "OutputNO"},
                                                                                                                             {0x0F, "TimeWait"},
                                                                                                                             {0x10, "TimeDisable"},
                                                                                                                             {0x11, "TimeHold"},
                                                                                                                             {0x12, "TqDiff"},
                                                                                                                             {0x13, "TqMinDiff"},
                                                                                                                             {0x14, "TqMaxDiff"},
                                                                                                                             {0x15, "Speed1"},
                                                                                                                             {0x16, "Speed2"},
                                                                                                                             {0x17, "AnStartFrictMeas"},
                                                                                                                             {0x18, "AnFrictMeas"},
                                                                                                                             {0x19, "TqTrshldSpeed2"},
                                                                                                                             {0x1A, "ResultValGenerate"},
                                                                                                                             {0x1B, "TypeFrictVal"},
                                                                                                                             {0x1C, "TqTrsholdAnMeas"},
                                                                                                                             {0x1D, "TqFrictMeasMin"},
                                                                                                                             {0x1E, "TqFrictMeasMax"},
                                                                                                                             {0x1F, "TqFrictValMin"},
                                                                                                                             {0x20, "TqFrictValMax"},
                                                                                                                             {0x21, "AccRamp"},
                                                                                                                             {0x22, "TrshldVal"},
                                                                                                                             {0x23, "Triggersignl"},
                                                                                                                             {0x24, "HeadRefCfc"},
                                                                                                                             {0x25, "TrendChnCfc"},
                                                                                                                             {0x26, "TqMinCfc"},
                                                                                                                             {0x27, "TqMaxCfc"},
                                                                                                                             {0x28, "TqRefCfc"},
                                                                                                                             {0x29, "WorkAreaCfc"}
                                                                                                                         };
    }
}
