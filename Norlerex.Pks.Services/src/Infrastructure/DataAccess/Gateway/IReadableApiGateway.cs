using System;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Infrastructure.DataAccess.Gateway
{
    /// <summary>
    /// Read-only access to the PKS WebApi.
    /// </summary>
    public interface IReadableApiGateway
    {
        Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url);
    }
}
