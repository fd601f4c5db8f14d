/*
 * Produces a system image file. The controller is asked to create an image, with flags for
 * programs, final values and curve data; the image is then downloaded from the URL it reports and
 * written to the target file. The two stages sit in separate try blocks, so the result's error
 * code shows which stage failed.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Abstractions;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage;
using Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model;
using Norlerex.ADSHttp.ASTCommon.XP;
using Norlerex.ADSHttp.ASTCommon.XP.AST12;
using Norlerex.ADSHttp.AST12.XP.Infrastructure;
using Norlerex.DCON.Server;
using Norlerex.Core.Base.DataAccess.Network.Http;

namespace Norlerex.ADSHttp.AST12.XP
{
    [Export(typeof(IASTCreateSystemImage))]
    public sealed partial class Ast12CreateSystemImage : ASTCreateSystemImage
    {
        private readonly ISystemImageService SystemImageService;
        private readonly IHttpClient HttpClient;
        private readonly BackupFileWriter BackupFileWriter;

        [ImportingConstructor]
        public Ast12CreateSystemImage(ISystemImageService systemImageService, IFileSystem fileSystemAbstraction, IHttpClient httpClient)
        {
            SystemImageService = systemImageService;
            HttpClient = httpClient;
            BackupFileWriter = new BackupFileWriter(fileSystemAbstraction);
        }

        /// <summary>
        /// ErrorCode 0 means success. 1 means the image could not be created, and no download is
        /// tried. 2 means the image exists but downloading or writing it failed.
        /// </summary>
        public override CreateSystemImageResult Create(string targetFileName, bool withPrograms, bool withFinalValues, bool withCurveData)
        {
            // Declared outside the first try so the second stage can read its Url after creation
            // succeeds.
            SystemImageFile sysImageFile;
            
            try
            {
                sysImageFile = CreateSystemImageFile(withPrograms, withFinalValues, withCurveData);
            }
            catch (Exception ex)
            {
                Logger.LogError($"[Ast12CreateSystemImage.Create] {ex.Message}");
                return new CreateSystemImageResult { ErrorCode = 1 };
            }
            try
            {
                var downloadBytes = DownloadBackupFile(sysImageFile.Url);
                BackupFileWriter.WriteByteArrayToFile(targetFileName, downloadBytes);
            }
            catch (Exception ex)
            {
                Logger.LogError($"[Ast12CreateSystemImage.Create] {ex.Message}");
                return new CreateSystemImageResult { ErrorCode = 2 };
            }
            return new CreateSystemImageResult { ErrorCode = 0 };
        }
    }
}
