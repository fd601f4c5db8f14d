/*
 * Adapts the shared AST parsing to AST40 files: it flags empty files and HTML pages as invalid,
 * tags results as AST40 and maps the AST40 unit spellings, which have no hyphens, to torque units.
 */
using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using Norlerex.Core.Internationalisation.Units.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations
{
    public class ValueProcessorAst40 : ValueProcessorAst
    {
        /// <summary>
        /// The HTML check looks for &lt;!DOCTYPE html&gt; in any letter case, where AST11 looks for
        /// &lt;html&gt;.
        /// </summary>
        public override bool IsInvalidFinalResultFiles(IList<string> lines) =>
            lines.Count <= 0 || string.Join(string.Empty, lines).IndexOf("<!DOCTYPE html>", StringComparison.CurrentCultureIgnoreCase) != -1;

        public override HardwareType GetHardwareType()
        {
            return HardwareType.Ast40;
        }

        public override UnitDescription GetUnitDescriptionForUnitString(string momentUnit)
        {
            // Exact match only. A hyphenated spelling such as ft-lb is not recognised here and
            // falls to TorqueUnits.BaseFormat.
            switch (momentUnit)
            {
                case "Nm":
                    return TorqueUnits.NewtonMeter;
                case "Ncm":
                    return TorqueUnits.NewtonCentimeter;
                case "ftlb":
                    return TorqueUnits.FootPound;
                case "inlb":
                    return TorqueUnits.InchPound;
                case "kgm":
                    return TorqueUnits.KilogrammMeter;
                case "kgcm":
                    return TorqueUnits.KilogrammZentimeter;
                default:
                    return TorqueUnits.BaseFormat;
            }
        }
    }
}
