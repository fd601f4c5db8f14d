/*
 * SQL access contract in which each query comes in two forms, without and with a parameter object.
 * It can return a single value, the first row as a string-keyed dictionary, a mapped object or a
 * list, or run a statement with no result.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Database.Access;

public interface IDataAccess
{
    T FirstOrDefault<T>(string sqlCommand);
    T FirstOrDefault<T>(string sqlCommand, object param);

    IDictionary<string, object> FirstOrDefaultAsDictionary(string sqlCommand);
    IDictionary<string, object> FirstOrDefaultAsDictionary(string sqlCommand, object param);
    
    
    
    T FirstOrDefaultFromObject<T>(string sqlCommand);
    T FirstOrDefaultFromObject<T>(string sqlCommand, object param);

    void Execute(string sql);
    void Execute(string sql, object param);

    List<T> ToList<T>(string sql);
    List<T> ToList<T>(string sql, object param);
}
