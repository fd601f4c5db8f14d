using System;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model;

namespace Norlerex.ADSHttp.AST12.XP
{
    public sealed partial class Ast12CreateSystemImage
    {
        /// <summary>Has the controller build the image of the asked parts; the answer holds its download address.</summary>
        private SystemImageFile CreateSystemImageFile(bool withPrograms, bool withFinalValues, bool withCurveData) =>
            SystemImageService.GenerateDownloadLink(new SystemImagePartsRequested
            {
                ScrewdrivingSequences = withPrograms, FinalValues = withFinalValues, Measurements = withCurveData
            }).GetAwaiter().GetResult();

        private byte[] DownloadBackupFile(Uri url) => HttpClient.GetByteArrayAsync(url).GetAwaiter().GetResult();
    }
}
