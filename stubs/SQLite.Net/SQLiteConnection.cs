// Stands in for SQLite.Net-PCL's SQLiteConnection and TableQuery (SQLite.Net), which no package
// registry serves. Objects map to rows by the attributes in Attributes.cs; every statement goes to
// Microsoft.Data.Sqlite with its values as parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;

namespace SQLite.Net
{
    /// <summary>
    /// A connection to one SQLite file. A file opened with ReadOnly can't be written.
    /// </summary>
    public class SQLiteConnection : IDisposable
    {
        private readonly SqliteConnection _connection;
        private SqliteTransaction _transaction;

        public SQLiteConnection(ISQLitePlatform platform, string databasePath, SQLiteOpenFlags openFlags)
        {
            if (platform == null) throw new ArgumentNullException("platform");
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = databasePath;
            builder.Mode = (openFlags & SQLiteOpenFlags.ReadOnly) != 0 ? SqliteOpenMode.ReadOnly
                : (openFlags & SQLiteOpenFlags.Create) != 0 ? SqliteOpenMode.ReadWriteCreate : SqliteOpenMode.ReadWrite;
            builder.Cache = (openFlags & SQLiteOpenFlags.SharedCache) != 0 ? SqliteCacheMode.Shared
                : (openFlags & SQLiteOpenFlags.PrivateCache) != 0 ? SqliteCacheMode.Private : SqliteCacheMode.Default;
            // Not pooled, so Dispose closes the file.
            builder.Pooling = false;
            _connection = new SqliteConnection(builder.ToString());
            _connection.Open();
        }

        /// <summary>
        /// Creates the table of T and its indexes unless they exist.
        /// </summary>
        public int CreateTable<T>()
        {
            Mapping map = new Mapping(typeof(T));
            Execute("CREATE TABLE IF NOT EXISTS " + Quote(map.Table) + " (" +
                string.Join(", ", map.Properties.Select((p, i) => Quote(map.Columns[i]) + " " + SqlType(p.PropertyType))) + ")");
            var indexes = map.Properties
                .SelectMany((p, i) => p.GetCustomAttributes<IndexedAttribute>().Select(a => new { Column = map.Columns[i], Index = a }))
                .GroupBy(c => c.Index.Name ?? map.Table + "_" + c.Column);
            foreach (var index in indexes)
            {
                Execute("CREATE " + (index.Any(c => c.Index.Unique) ? "UNIQUE " : "") + "INDEX IF NOT EXISTS " + Quote(index.Key) +
                    " ON " + Quote(map.Table) + " (" + string.Join(", ", index.OrderBy(c => c.Index.Order).Select(c => Quote(c.Column))) + ")");
            }
            return 0;
        }

        /// <summary>
        /// All rows of the table of T.
        /// </summary>
        public TableQuery<T> Table<T>() where T : new()
        {
            return new TableQuery<T>(this);
        }

        /// <summary>
        /// The first row matching the predicate, or null. The predicate is a member of T compared
        /// with == to a value, or such comparisons joined by &amp;&amp;.
        /// </summary>
        public T Find<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            List<object> values = new List<object>();
            string where = Where(predicate.Body, values);
            return Query<T>(" WHERE " + where + " LIMIT 1", values).FirstOrDefault();
        }

        /// <summary>
        /// The first column of the first row the query gives, or default(T) for none or NULL.
        /// </summary>
        public T ExecuteScalar<T>(string query)
        {
            using (SqliteCommand command = Command(query, new List<object>()))
            {
                return (T)FromDb(command.ExecuteScalar(), typeof(T));
            }
        }

        /// <summary>
        /// Inserts the object's row, replacing a row with the same unique key.
        /// </summary>
        public int InsertOrReplace(object obj)
        {
            return InsertOrReplace(obj, obj.GetType());
        }

        public int InsertOrReplaceAll(IEnumerable objects)
        {
            return InsertOrReplaceAll(objects, null);
        }

        /// <summary>
        /// Inserts or replaces every object in one transaction, each mapped as objType (or its
        /// own type when objType is null).
        /// </summary>
        public int InsertOrReplaceAll(IEnumerable objects, Type objType)
        {
            using (_transaction = _connection.BeginTransaction())
            {
                try
                {
                    int count = 0;
                    foreach (object obj in objects)
                    {
                        count += InsertOrReplace(obj, objType ?? obj.GetType());
                    }
                    _transaction.Commit();
                    return count;
                }
                finally
                {
                    _transaction = null;
                }
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        internal List<T> Query<T>(string tail, IList<object> values) where T : new()
        {
            Mapping map = new Mapping(typeof(T));
            List<T> rows = new List<T>();
            using (SqliteCommand command = Command("SELECT " + string.Join(", ", map.Columns.Select(Quote)) + " FROM " + Quote(map.Table) + tail, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    T row = new T();
                    for (int i = 0; i < map.Properties.Length; i++)
                    {
                        map.Properties[i].SetValue(row, FromDb(reader.GetValue(i), map.Properties[i].PropertyType));
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private int InsertOrReplace(object obj, Type type)
        {
            Mapping map = new Mapping(type);
            string sql = "INSERT OR REPLACE INTO " + Quote(map.Table) + " (" + string.Join(", ", map.Columns.Select(Quote)) +
                ") VALUES (" + string.Join(", ", map.Columns.Select((c, i) => "@p" + i)) + ")";
            using (SqliteCommand command = Command(sql, map.Properties.Select(p => p.GetValue(obj)).ToList()))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a statement whose ? placeholders take the arguments in order; returns the number
        /// of rows changed.
        /// </summary>
        public int Execute(string query, params object[] args)
        {
            string[] parts = query.Split('?');
            string sql = parts[0];
            for (int i = 1; i < parts.Length; i++)
            {
                sql += "@p" + (i - 1) + parts[i];
            }
            using (SqliteCommand command = Command(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string sql, IList<object> values)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _transaction;
            for (int i = 0; i < values.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Turns a predicate into SQL, adding its values to the parameters.
        /// </summary>
        private static string Where(Expression expression, List<object> values)
        {
            BinaryExpression binary = expression as BinaryExpression;
            if (binary != null && binary.NodeType == ExpressionType.AndAlso)
            {
                return "(" + Where(binary.Left, values) + " AND " + Where(binary.Right, values) + ")";
            }
            if (binary != null && binary.NodeType == ExpressionType.Equal)
            {
                MemberExpression member = RowMember(binary.Left);
                Expression value = binary.Right;
                if (member == null)
                {
                    member = RowMember(binary.Right);
                    value = binary.Left;
                }
                if (member != null)
                {
                    values.Add(Expression.Lambda(value).Compile().DynamicInvoke());
                    return Quote(Mapping.ColumnOf((PropertyInfo)member.Member)) + " IS @p" + (values.Count - 1);
                }
            }
            throw new NotSupportedException("Cannot translate " + expression);
        }

        /// <summary>
        /// The member of the row an expression reads, or null when it reads none.
        /// </summary>
        private static MemberExpression RowMember(Expression expression)
        {
            while (expression.NodeType == ExpressionType.Convert)
            {
                expression = ((UnaryExpression)expression).Operand;
            }
            MemberExpression member = expression as MemberExpression;
            return member != null && member.Expression is ParameterExpression ? member : null;
        }

        private static string SqlType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(byte[])) return "BLOB";
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal)) return "REAL";
            if (type.IsPrimitive || type.IsEnum) return "INTEGER";
            return "TEXT";
        }

        private static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull) return type.IsValueType ? Activator.CreateInstance(type) : null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The table and columns a type is stored in.
        /// </summary>
        internal class Mapping
        {
            public string Table;
            public PropertyInfo[] Properties;
            public string[] Columns;

            public Mapping(Type type)
            {
                TableAttribute table = type.GetCustomAttribute<TableAttribute>();
                Table = table != null ? table.Name : type.Name;
                Properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).ToArray();
                Columns = Properties.Select(ColumnOf).ToArray();
            }

            public static string ColumnOf(PropertyInfo property)
            {
                ColumnAttribute column = property.GetCustomAttribute<ColumnAttribute>();
                return column != null ? column.Name : property.Name;
            }
        }
    }

    /// <summary>
    /// The rows of the table of T.
    /// </summary>
    public class TableQuery<T> : IEnumerable<T> where T : new()
    {
        private readonly SQLiteConnection _connection;

        internal TableQuery(SQLiteConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// The number of rows, counted by the database.
        /// </summary>
        public int Count()
        {
            return _connection.ExecuteScalar<int>("SELECT COUNT(*) FROM " + SQLiteConnection.Quote(new SQLiteConnection.Mapping(typeof(T)).Table));
        }

        /// <summary>
        /// Reads the rows when enumeration starts.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _connection.Query<T>("", new List<object>()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
