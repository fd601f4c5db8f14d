/*
 * Generic SQL access: first-or-default result, execute without a result, or a list of rows, each
 * taking an optional parameter object.
 */
using System.Collections.Generic;

namespace Norlerex.Pks.WebApi.Infrastructure.Database.Access
{
    public interface IDataAccess
    {
        T FirstOrDefault<T>(string sqlCommand, object param = null);

        void Execute(string sql, object param = null);

        List<T> ToList<T>(string sql, object param = null);
    }
}
