/*
 * Declares stream transfer: uploading a MemoryStream to an endpoint, and downloading into content
 * constrained to Stream, each returning an ApiResult.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
    public interface IFileApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint, MemoryStream stream);
        Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri) where TContent : Stream;
    }
}
