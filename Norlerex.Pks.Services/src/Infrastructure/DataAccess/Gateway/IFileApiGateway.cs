using System;
using System.IO;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    /// <summary>
    /// File upload and download through the PKS WebApi.
    /// </summary>
    public interface IFileApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint, MemoryStream stream);

        Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri) where TContent : Stream;
    }
}
