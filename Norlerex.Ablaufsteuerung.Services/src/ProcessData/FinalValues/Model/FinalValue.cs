/*
 * One final-value file entry: date, file name and URL.
 */
using System;
using System.Web;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.ProcessData.FinalValues.Model
{
    public sealed class FinalValue
    {
        public DateTime Date { get; set; }
        public string FileName { get; set; }
        public Uri Url { get; set; }

        /// <summary>
        /// Recomputed on each read; a null Url gives null.
        /// </summary>
        public string EncodedLocation { get => HttpUtility.UrlEncode(Url?.ToString()); }
    }
}
