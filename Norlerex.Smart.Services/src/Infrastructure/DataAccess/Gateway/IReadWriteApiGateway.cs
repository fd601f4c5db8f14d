/*
 * Contract for POST and DELETE calls that return ApiResult. POST requires an error type with a
 * parameterless constructor; DELETE does not.
 */
using System;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Infrastructure.DataAccess.Gateway;

public interface IReadWriteApiGateway
{
    Task<ApiResult<TContent, TErrorResult>> PostAsync<TContent, TErrorResult>(Uri url, object content)
        where TErrorResult : new();

    Task<ApiResult<TContent, TErrorResult>> DeleteAsync<TContent, TErrorResult>(Uri url);
}
