/*
 * Declares the writing side of the gateway. It covers posting an object, optionally with a
 * timeout, posting a ready-made JSON string, and deleting, each returning an ApiResult typed by
 * content and error.
 */
using System;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
    public interface IReadWriteApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content);

        Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content, TimeSpan timeout);

        Task<ApiResult<TContent, TErrorResult>> PostJsonStringAsync<TContent, TErrorResult>(Uri url, string content);

        Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url);
    }
}
