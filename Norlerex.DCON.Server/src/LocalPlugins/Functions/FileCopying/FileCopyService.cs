/*
 * Copies one file to a target path, taking the source from the local file system or, when it is an
 * absolute http or https URI, from the network. Copy picks the route through IsRemote. Both routes
 * create the target's directory first and overwrite an existing target. File reads and writes go
 * through the injected IFileSystem, while the directory check and creation call
 * System.IO.Directory directly.
 */
using System;
using System.IO;
using System.IO.Abstractions;
using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileCopying;
using TwinCAT.Ads;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileCopying
{
    public partial class FileCopyService
    {
        private readonly IFileSystem FileSystem;
        private readonly IHttpClient HttpClient;

        public FileCopyService(IFileSystem fileSystem, IHttpClient httpClient)
        {
            this.FileSystem = fileSystem;
            HttpClient = httpClient;
        }

        public AdsErrorCode Copy(FileCopyMovePayload data)
        {
            if (!IsRemote(data))
            {
                return CopyLocal(data);
            }

            return Download(data);
        }

        private AdsErrorCode Download(FileCopyMovePayload data)
        {
            Logger.LogExtendedDebug("[FileCopyService] Download source:'" + data.Source + "'");
            // The whole download is held in memory, and nothing is written until it has completed.
            var binaryData = DownloadFile(data);

            Logger.LogExtendedDebug("[FileCopyService] Target:'" + data.Target + "'");
            EnsureTargetDirectory(data);

            // WriteAllBytes replaces any existing target file.
            FileSystem.File.WriteAllBytes(data.Target, binaryData);

            return AdsErrorCode.NoError;
        }

        private AdsErrorCode CopyLocal(FileCopyMovePayload data)
        {
            if (!FileSystem.File.Exists(data.Source))
            {
                throw new FileLoadException("The File '" + data.Source + "' does not exist or the path is not accessible!");
            }

            EnsureTargetDirectory(data);

            // The source is deleted only after Copy returns, so DeleteSource turns the call into a
            // move, and a failed copy leaves the source in place.
            FileSystem.File.Copy(data.Source, data.Target, true);
            if (data.DeleteSource)
            {
                FileSystem.File.Delete(data.Source);
            }

            return AdsErrorCode.NoError;
        }

        private static void EnsureTargetDirectory(FileCopyMovePayload data)
        {
            var targetDir = Path.GetDirectoryName(data.Target);

            if (Directory.Exists(targetDir))
            {
                return;
            }

            Logger.LogExtendedDebug("[FileCopyService] Creating target directory:'" + targetDir + "'");
            Directory.CreateDirectory(targetDir);
        }

        private static bool IsRemote(FileCopyMovePayload data)
        {
            // A relative path does not parse and counts as local; a rooted path such as
            // C:\data\a.txt parses with the file scheme and also counts as local.
            if (!Uri.TryCreate(data.Source, UriKind.Absolute, out Uri uri))
            {
                //when there is no scheme given consider it local
                return false;
            }

            var specifiesHttpScheme = (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            return specifiesHttpScheme && !(uri.IsUnc);
        }
    }
}
