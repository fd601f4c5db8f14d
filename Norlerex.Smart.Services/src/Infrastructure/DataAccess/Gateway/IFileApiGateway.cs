/*
 * Contract for file transfer: it uploads a memory stream and downloads content constrained to a
 * Stream type, with both results wrapped in ApiResult.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public interface IFileApiGateway
{
    Task<ApiResult<TContent, TErrorResult>> UploadAsync<TContent, TErrorResult>(Uri endpoint, MemoryStream stream);
    Task<ApiResult<TContent, TErrorResult>> DownloadAsync<TContent, TErrorResult>(Uri uri)
        where TContent : Stream;
}
