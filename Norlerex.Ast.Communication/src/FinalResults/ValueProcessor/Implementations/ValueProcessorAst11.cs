using Norlerex.Ast.Communication.HardwareDetection;
using Norlerex.Core.Internationalisation.Units.Infrastructure;
using Norlerex.Core.Internationalisation.Units.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norlerex.Ast.Communication.FinalResults.ValueProcessor.Implementations
{
    public class ValueProcessorAst11 : ValueProcessorAst
    {
        /// <summary>
        /// The file counts as invalid when it has no lines or when the joined text contains
        /// &lt;html&gt; in any letter case.
        /// </summary>
        public override bool IsInvalidFinalResultFiles(IList<string> lines) =>
            lines.Count <= 0 || string.Join(string.Empty, lines).IndexOf("<html>", StringComparison.CurrentCultureIgnoreCase) != -1;

        public override HardwareType GetHardwareType()
        {
            return HardwareType.Ast11;
        }

        public override UnitDescription GetUnitDescriptionForUnitString(string momentUnit)
        {
            // Unit texts must match exactly, hyphens and case included. Anything else maps to
            // TorqueUnits.BaseFormat.
            switch (momentUnit)
            {
                case "Nm":
                    return TorqueUnits.NewtonMeter;
                case "Ncm":
                    return TorqueUnits.NewtonCentimeter;
                case "ft-lb":
                    return TorqueUnits.FootPound;
                case "in-lb":
                    return TorqueUnits.InchPound;
                case "kg-m":
                    return TorqueUnits.KilogrammMeter;
                case "kg-cm":
                    return TorqueUnits.KilogrammZentimeter;
                default:
                    return TorqueUnits.BaseFormat;
            }
        }
    }
}
