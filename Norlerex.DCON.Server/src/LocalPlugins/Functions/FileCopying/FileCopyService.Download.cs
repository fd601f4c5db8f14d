using Norlerex.Core.Base.DataAccess.Network.Http;
using Norlerex.DCON.Common.LocalPlugins.Structs.FileCopying;
using Norlerex.DCON.Common.Infrastructure;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.FileCopying
{
    public partial class FileCopyService
    {
        /// <summary>Fetches the source URL over HTTP(S); a failed request throws.</summary>
        private byte[] DownloadFile(FileCopyMovePayload data) =>
            AsyncHelper.RunSync(HttpClient.GetByteArrayAsync, new System.Uri(data.Source));
    }
}
