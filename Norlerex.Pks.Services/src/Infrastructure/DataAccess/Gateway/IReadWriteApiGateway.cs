using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    /// <summary>
    /// Write calls to the PKS WebApi.
    /// </summary>
    public interface IReadWriteApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content) where TErrorResult : new();

        Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url);
    }
}
