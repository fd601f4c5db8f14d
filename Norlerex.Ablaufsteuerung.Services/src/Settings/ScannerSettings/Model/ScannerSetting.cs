/*
 * Plain data for scanner settings: serial line parameters, terminator, relevant position, code
 * ranges and barcode and feedback options.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Settings.ScannerSettings.Model
{
    public class ScannerSetting
    {
        public int DataBits { get; set; }
        public int StopBits { get; set; }
        public Parity Parity { get; set; }
        public Baudrate Baudrate { get; set; }
        public Terminator Terminator { get; set; }
        public RelevantPosition RelevantPosition { get; set; }
        /// <summary>
        /// No initializer here, so CodeRange is null on a newly constructed instance until it is
        /// set.
        /// </summary>
        public CodeRangeItem[] CodeRange { get; set; }

        public ForceBarcode ForceBarcode { get; set; }
        public SourceResetBarcode SourceResetBarcode { get; set; }
        public FeedbackTone FeedbackTone { get; set; }
        /// <summary>
        /// Starts as an empty array, so a new instance has zero items here instead of null.
        /// </summary>
        public CodeRangeProcessControlItem[] CodeRangeProcessControl { get; set; } = Array.Empty<CodeRangeProcessControlItem>();
    }
}
