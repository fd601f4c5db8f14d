namespace Norlerex.OperatorGuidance.Services.Data.PageCommands
{
    /// <summary>
    /// What one page (slide) of a component asks for: the screwdriving program, the page to show
    /// after an IO or NIO result, and the pauses and stops read from the slide notes.
    /// </summary>
    public class PageCommand
    {
        public int ActivePage { get; set; }

        public int? ActivePageProgramNumber { get; set; }

        public int? NextPageOnIo { get; set; }

        public int? NextPageOnNio { get; set; }

        public string IpAdressToUse { get; set; }

        public bool ExtractedByGuidance { get; set; }

        /// <summary>
        /// Seconds to stay on the page before the next page is shown.
        /// </summary>
        public decimal? SleepTime { get; set; }

        public bool WaitForNavigation { get; set; }

        public bool WaitForRepair { get; set; }

        public bool EndPresentation { get; set; }
    }
}
