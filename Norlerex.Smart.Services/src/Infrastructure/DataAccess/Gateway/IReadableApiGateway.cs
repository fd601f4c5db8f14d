/*
 * Contract for GET calls whose typed success or error content comes back in an ApiResult.
 */
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public interface IReadableApiGateway
{
    Task<ApiResult<TContent, TErrorResult>> GetAsync<TContent, TErrorResult>(Uri url);
}
