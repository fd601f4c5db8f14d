/*
 * Turns a flat controller parameter map into a comma-separated summary of the most recent
 * tightening and gradient limit sets. Execute walks numbered items in order, staging the latest
 * tightening or gradient block in act and the latest angle-limit block in spec. At each block 25
 * it commits act to a rolling list. The list is pre-filled with empty sets and trimmed to SetLimit
 * entries, so a successful result lists SetLimit sets, newest last. act and spec are fields, but
 * they are cleared after the block scan.
 */
using System;
using System.Collections.Generic;

using Norlerex.DCON.Server;

namespace Norlerex.ADSHttp.ASTCommon.XP.SpecialLimitData
{
    public class LimitData
    {
        /// <summary>
        /// Rolling window of committed sets, oldest first; it is rebuilt on each Execute call.
        /// </summary>
        private readonly List<LimitDataSet> LimitDataSetList = new List<LimitDataSet>();

        /// <summary>
        /// Staged tightening or gradient set waiting for a block 25; a later block of either kind
        /// overwrites it.
        /// </summary>
        LimitDataSet act;

        /// <summary>
        /// Latest angle-limit values (P6, P7), copied into a following block 7 set.
        /// </summary>
        LimitDataSet spec;

        /// <summary>
        /// Highest item number scanned; the default is 30.
        /// </summary>
        public int MaxSet { get; set; }

        /// <summary>
        /// Number of sets reported; the default is 3.
        /// </summary>
        public int SetLimit { get; set; }

        public LimitData()
        {
            MaxSet = 30;
            SetLimit = 3;
        }

        /// <summary>
        /// Returns "-1" when torqueunit is missing or no block 25 committed a set. Returns an empty
        /// string when a block lacks a key it reads, because the dictionary indexer throws and the
        /// catch logs it.
        /// </summary>
        public string Execute(Dictionary<string, string> Params)
        {
            try
            {
                var Erg = @"-1";
                String sKey, sItemNo, sErg;
                String TorqueUnit = "0";
                sErg = String.Empty;
                LimitDataSetList.Clear();
                // order are last 3 execute programs if positive cycles
                for (int i = 1; i <= SetLimit; i++)
                {
                    // Padding sets have every field set to "0", so fewer than SetLimit commits
                    // still yield SetLimit entries, with the padding at the front of the output.
                    LimitDataSetList.Add(new LimitDataSet());
                } // for

                  // is torque unit exist
                if (Params.ContainsKey(@"torqueunit"))
                {
                    TorqueUnit = Params["torqueunit"];
                    // Item keys are "p0" + i + "_": i = 3 gives p03_ and i = 12 gives p012_. The
                    // scan stops at the first item without a block key, by setting i to MaxSet.
                    for (int i = 1; i <= MaxSet; i++)
                    {
                        sItemNo = @"0" + i.ToString();
                        sKey = @"p" + sItemNo + @"_";
                        if (Params.ContainsKey(sKey + @"block"))
                        {
                            var Block = Params[sKey + @"block"];
                            switch (Block)
                            {
                                // tightening
                                case @"1":
                                case @"6":
                                case @"10":
                                    // A pending staged set is reused after Clear, so no field
                                    // survives from the block it replaces.
                                    if (act == null)
                                        act = new LimitDataSet();
                                    else
                                        act.Clear();
                                    act.Block = Block;
                                    act.Num = Params[sKey + @"num"];
                                    act.No = sItemNo;
                                    act.P1 = Params[sKey + @"2"];
                                    act.P2 = Params[sKey + @"3"];
                                    act.P3 = Params[sKey + @"4"];
                                    if (act.Num == @"2")
                                    {
                                        // tig2
                                        act.P4 = Params[sKey + @"7"];
                                        act.P5 = Params[sKey + @"8"];
                                    }
                                    break;
                                // gradient
                                case @"2":
                                case @"3":
                                    if (act == null)
                                        act = new LimitDataSet();
                                    else
                                        act.Clear();
                                    act.Block = Block;
                                    act.Num = Params[sKey + @"num"];
                                    act.No = sItemNo;
                                    // Gradient blocks map parameters 6–8 to P1–P3 and parameters
                                    // 3–4 to P4–P5.
                                    act.P1 = Params[sKey + @"6"];
                                    act.P2 = Params[sKey + @"7"];
                                    act.P3 = Params[sKey + @"8"];
                                    act.P4 = Params[sKey + @"3"];
                                    act.P5 = Params[sKey + @"4"];
                                    break;
                                // tightening + Gradient
                                case @"7":
                                    if (act == null)
                                        act = new LimitDataSet();
                                    else
                                        act.Clear();
                                    act.Block = Block;
                                    act.Num = Params[sKey + @"num"];
                                    act.No = sItemNo;
                                    // A tightening-plus-gradient block reads P1–P3 from parameters
                                    // 18–20.
                                    act.P1 = Params[sKey + @"18"];
                                    act.P2 = Params[sKey + @"19"];
                                    act.P3 = Params[sKey + @"20"];
                                    if (act.Num == @"2")
                                    {
                                        // tig2
                                        act.P4 = Params[sKey + @"7"];
                                        act.P5 = Params[sKey + @"8"];
                                    }
                                    // Angle limits are applied only if a block 8 came earlier in
                                    // this scan.
                                    if (spec != null)
                                    {
                                        act.P6 = spec.P6;
                                        act.P7 = spec.P7;
                                    }
                                    break;
                                // angle limit
                                case @"8":
                                    if (spec == null)
                                        spec = new LimitDataSet();
                                    else
                                        spec.Clear();
                                    spec.Block = Block;
                                    spec.No = sItemNo;
                                    // Block 8 keeps only P6 and P7, from parameters 29 and 30; its
                                    // Num stays "0".
                                    spec.P6 = Params[sKey + @"29"];
                                    spec.P7 = Params[sKey + @"30"];
                                    break;
                                case @"25":
                                    // A block 25 with nothing staged is skipped, and continue
                                    // moves on to the next item.
                                    if (act == null)
                                        continue;
                                    LimitDataSetList.Add(act);
                                    // Dropping the reference keeps later blocks from changing the
                                    // set that is now in the list.
                                    act = null;
                                    // The window slides forward. With SetLimit 3, the list starts
                                    // as three empty sets; committing A gives empty, empty, A, and
                                    // then committing B gives empty, A, B.
                                    if (LimitDataSetList.Count > SetLimit)
                                    {
                                        LimitDataSetList.RemoveAt(0);
                                    }
                                    sErg = @"ok";
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                            i = MaxSet;
                    } // for
                }
                act = null;
                spec = null;
                // Erzeuge Erg
                if (sErg == @"ok")
                {
                    // The output is TorqueUnit followed by ten fields per set. For example,
                    // torqueunit 1 and one committed block 1 set at p02_ with num 1 and values a,
                    // b, c give "1", then twenty "0" fields for the two padding sets, then
                    // ",1,1,02,a,b,c,0,0,0,0".
                    sErg = TorqueUnit;
                    foreach (var Set in LimitDataSetList)
                    {
                        sErg += @"," + Set.Block;
                        sErg += @"," + Set.Num;
                        sErg += @"," + Set.No;
                        sErg += @"," + Set.P1;
                        sErg += @"," + Set.P2;
                        sErg += @"," + Set.P3;
                        sErg += @"," + Set.P4;
                        sErg += @"," + Set.P5;
                        sErg += @"," + Set.P6;
                        sErg += @"," + Set.P7;
                    }
                }
                if (sErg.Length > 0)
                    Erg = sErg;
                return Erg;
            }
            catch (Exception ex)
            {
                Logger.LogError(@"LimitData.Execute->" + ex.Message);
                return String.Empty;
            }
        }
    }

    /// <summary>
    /// One limit set with every field kept as text; Clear resets each field to "0", so unset
    /// parameters print as 0.
    /// </summary>
    class LimitDataSet
    {
        public String Block { get; set; }
        public String Num { get; set; }
        public String No { get; set; }
        public String P1 { get; set; }
        public String P2 { get; set; }
        public String P3 { get; set; }
        public String P4 { get; set; }
        public String P5 { get; set; }
        public String P6 { get; set; }
        public String P7 { get; set; }

        public LimitDataSet()
        {
            Clear();
        }

        public void Clear()
        {
            Block = @"0";
            Num = @"0";
            No = @"0";
            P1 = @"0";
            P2 = @"0";
            P3 = @"0";
            P4 = @"0";
            P5 = @"0";
            P6 = @"0";
            P7 = @"0";
        }
    }
}
