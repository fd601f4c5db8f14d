/*
 * Runs SQL through Dapper, opening a new SQLite connection for each call and closing it
 * afterwards. The connection string is built once from the database path and kept in a static
 * field. Results come back as typed values, lists, a column-name dictionary of the first row, or
 * an object filled by reflection. For that object, the first row's columns are matched to public
 * property names, class-typed properties from Norlerex namespaces are filled in turn, and each
 * value is converted to its property's type.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Database.Access;

using Microsoft.Data.Sqlite;

using Dapper;

using System.Collections.Generic;
using System.Data;
using System;
using System.ComponentModel;

using Norlerex.Smart.Infrastructure.OperatingSystem.FileAccessWrapper;
using System.Linq;

public class DataAccess : IDataAccess
{
    /// <summary>
    /// Shared by all instances and set on the first call; it is never reset, so a later change to
    /// the database path is not picked up.
    /// </summary>
    static string CachedConnectionString;

    public static string ConnectionString()
    {
        if (CachedConnectionString != null)
        {
            return CachedConnectionString;
        }

        var filePath = FileAccessWrapper.GetDatabasePath();
        CachedConnectionString = $"Data Source={filePath}";

        return CachedConnectionString;
    }

    public T FirstOrDefault<T>(string sqlCommand) =>
        FirstOrDefault<T>(sqlCommand, null);

    public T FirstOrDefault<T>(string sqlCommand, object param)
    {
        using (var sqliteConnection = new SqliteConnection(ConnectionString()))
            return sqliteConnection.QueryFirstOrDefault<T>(sqlCommand, param);
    }

    public IDictionary<string, object> FirstOrDefaultAsDictionary(string sqlCommand) =>
        FirstOrDefaultAsDictionary(sqlCommand, null);

    public IDictionary<string, object> FirstOrDefaultAsDictionary(string sqlCommand, object param)
    {
        using (var sqliteConnection = new SqliteConnection(ConnectionString()))
        {
            var result = sqliteConnection.QueryFirstOrDefault(sqlCommand, param);

            var returnValue = new Dictionary<string, object>();
            // With no matching row the query yields null, and callers get an empty dictionary
            // rather than null.
            if (result != null)
                foreach (var keyValuePair in result)
                    returnValue.Add(keyValuePair.Key, keyValuePair.Value);

            return returnValue;
        }
    }

    public T FirstOrDefaultFromObject<T>(string sqlCommand) => FirstOrDefaultFromObject<T>(sqlCommand, null);

    public T FirstOrDefaultFromObject<T>(string sqlCommand, object param)
    {
        var result = FirstOrDefaultAsDictionary(sqlCommand, param);
        // T needs a public parameterless constructor; when no row matches, every property is still
        // visited but finds no column and gets null.
        var returnValue = (T)Activator.CreateInstance(typeof(T));

        SetAllPropertiesRecursive(result, returnValue);

        return returnValue;
    }

    static void SetAllPropertiesRecursive<T>(IDictionary<string, object> dictionary, T result)
    {
        foreach (var propertyInfo in result.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
        {
            // A nested object is filled in place from the same flat row, so its properties must
            // already hold an instance and match column names directly.
            if (propertyInfo.PropertyType.IsClass &&
                propertyInfo.PropertyType.Namespace.StartsWith("Norlerex", StringComparison.InvariantCulture))
            {
                SetAllPropertiesRecursive(dictionary, propertyInfo.GetValue(result));
            }
            else
            {
                var value = GetValueOf(propertyInfo.Name, propertyInfo.PropertyType, dictionary);
                propertyInfo.SetValue(result, value);
            }
        }
    }

    public static object GetValueOf(string propertyName, Type typeOfProperty, IDictionary<string, object> dictionary)
    {
        // A property with no column of that name gets null rather than an error.
        if (!dictionary.TryGetValue(propertyName, out var value))
            return null; // could not find propertyname in sql result

        if (value == null || value is DBNull)
            return null;

        // TryParse accepts a member name or a numeric string, so an INTEGER column holding 2
        // becomes the enum member whose value is 2.
        if (typeOfProperty.BaseType == typeof(Enum))
        {
            if (Enum.TryParse(typeOfProperty, value.ToString(), out var enumValue))
            {
                return enumValue;
            }

            throw new InvalidEnumArgumentException($"The value '{value}' cannot be converted to an value of '{propertyName}'");
        }

        // Nullable properties convert to their underlying type, so a long 5 from SQLite becomes an
        // int 5 for an int? property.
        var targetType = Nullable.GetUnderlyingType(typeOfProperty) ?? typeOfProperty;
        return Convert.ChangeType(value, targetType, System.Globalization.CultureInfo.InvariantCulture);
    }

    public void Execute(string sql) => Execute(sql, null);

    public void Execute(string sql, object param)
    {
        using (var sqliteConnection = new SqliteConnection(ConnectionString()))
            sqliteConnection.Execute(sql, param);
    }

    public List<T> ToList<T>(string sql) => ToList<T>(sql, null);

    public List<T> ToList<T>(string sql, object param)
    {
        using (var sqliteConnection = new SqliteConnection(ConnectionString()))
            return sqliteConnection.Query<T>(sql, param, buffered: true).ToList();
    }
}
