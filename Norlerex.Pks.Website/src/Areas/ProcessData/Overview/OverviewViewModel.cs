/*
 * Holds the data for the overview page, filled by OverviewController.FillViewModel. After filling,
 * ActiveSequence is never null but carries no steps, and IpAddress is set only for a static
 * network setting.
 */
using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.Services.Hardware.Settings.SequenceSettings.Model;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Norlerex.Pks.Website.Areas.ProcessData.Overview
{
    public sealed class OverviewViewModel
    {
        public List<SelectListItem> SelectableSequences { get; set; }
        public Sequence ActiveSequence { get; set; }
        public string DeviceName { get; set; }
        public string IpAddress { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// Null and 0 both mean that no sequence is active.
        /// </summary>
        public int? ActiveSequenceIdentifier { get; set; }
        public bool IsAllowedToReleasePart { get; set; }
        public bool IsAllowedToChangeSequence { get; set; }
        public bool IsScannerActive { get; set; }
        public OperatingMode OperatingMode { get; set; }
        public bool IsOperatingSystemWindows { get; set; }
    }
}
