/*
 * Declares GET requests. The single-type-argument overload fixes the content as string, leaving
 * only the error type.
 */
using System;
using System.Threading.Tasks;

namespace Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.Gateway
{
    public interface IReadableApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url);

        Task<ApiResult<string, TErrorResult>> GetAsync<TErrorResult>(Uri url);
    }
}
