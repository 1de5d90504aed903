/*
 * SQLite access for the ORM, over Microsoft.Data.Sqlite. The database file lives under the
 * folder GetConnectionString settles on the main thread (Application.persistentDataPath) and is
 * created when missing. The ORM hands values as SQL literal text; each is bound as a parameter,
 * with the quotes of a quoted literal taken off, and never pasted into the statement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    /// <summary>
    /// Every public operation takes the lock on sync, so calls from several threads run one at a
    /// time on the single connection. A connection must be opened first, by the dbName constructor
    /// or by OpenConnection, because Command uses the field as it is.
    /// </summary>
    public class YxSqliteHelper
    {
        /// <summary>
        /// Set only by the public GetConnectionString. When it is still null, the private overload
        /// falls back to Application.persistentDataPath on whatever thread is calling.
        /// </summary>
        private static string sDirectory;

        private SqliteConnection connection;
        /// <summary>
        /// Monitor locks are re-entrant, so BulkInsert can hold sync while Insert and Execute take
        /// it again on the same thread.
        /// </summary>
        private readonly object sync = new object();

        public YxSqliteHelper()
        {
        }

        public YxSqliteHelper(string dbName)
        {
            OpenConnection(GetConnectionString(sDirectory, dbName));
        }

        /// <summary>
        /// Settles the database folder; Unity answers Application.persistentDataPath on the main
        /// thread only.
        /// </summary>
        public static string GetConnectionString(string dbName)
        {
            sDirectory = Application.persistentDataPath;
            return GetConnectionString(sDirectory, dbName);
        }

        private static string GetConnectionString(string directory, string dbName)
        {
            // With dbName "game.db" the data source becomes the folder joined with "game.db". The
            // builder quotes the path if the path needs it.
            return new SqliteConnectionStringBuilder { DataSource = Path.Combine(directory ?? Application.persistentDataPath, dbName) }.ToString();
        }

        public void OpenConnection(string connectionString)
        {
            lock (sync)
            {
                // Disposes any connection already open, so calling this twice replaces the first
                // connection instead of leaking it.
                CloseConnection();
                connection = new SqliteConnection(connectionString);
                connection.Open();
            }
        }

        public void CloseConnection()
        {
            lock (sync)
            {
                if (connection != null)
                {
                    connection.Dispose();
                    connection = null;
                }
            }
        }

        /// <summary>
        /// The data version the database was made for (SQLite's user_version).
        /// </summary>
        public int UserVersion
        {
            get { return Convert.ToInt32(Scalar("PRAGMA user_version", new string[0])); }
            // The value is an int, so the text added to the statement is only its digits and sign.
            set { Execute("PRAGMA user_version = " + value, new string[0]); }
        }

        private static string Name(string identifier)
        {
            // Doubles any inner double quote, so my"tab becomes "my""tab".
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private static string Names(string[] identifiers)
        {
            return string.Join(",", Array.ConvertAll(identifiers, Name));
        }

        private static string Parameters(int start, int count)
        {
            var names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = "@p" + (start + i);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// The value a literal stands for: 'it''s' is it's, "True" is True, a number is itself.
        /// </summary>
        private static object LiteralValue(string literal)
        {
            // A null literal binds as SQL NULL.
            if (literal == null)
            {
                return DBNull.Value;
            }
            if (literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'')
            {
                return literal.Substring(1, literal.Length - 2).Replace("''", "'");
            }
            if (literal.Length >= 2 && literal[0] == '"' && literal[literal.Length - 1] == '"')
            {
                return literal.Substring(1, literal.Length - 2);
            }
            // Unquoted text such as "42" is bound as a string, and the column's affinity decides
            // how SQLite stores it. A lone quote character is shorter than 2 and also falls
            // through here unchanged.
            return literal;
        }

        private SqliteCommand Command(string sql, string[] values)
        {
            // values[i] binds to @p{i}, so the SQL must name its parameters from @p0 in the same
            // order. Command takes no lock itself; its callers hold sync.
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, LiteralValue(values[i]));
            }
            return command;
        }

        private void Execute(string sql, string[] values)
        {
            lock (sync)
            {
                try
                {
                    using (var command = Command(sql, values))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                catch (SqliteException e)
                {
                    // Only SqliteException is rewrapped, keeping its error code. Scalar and
                    // SelectAll let SqliteException pass through unchanged.
                    throw new YxSqliteException(e.SqliteErrorCode, e.Message);
                }
            }
        }

        private object Scalar(string sql, string[] values)
        {
            lock (sync)
            {
                using (var command = Command(sql, values))
                {
                    return command.ExecuteScalar();
                }
            }
        }

        public bool IsTableExist(string tableName)
        {
            // The name is turned into a quoted literal that LiteralValue unquotes again: it's
            // becomes 'it''s', which binds back as it's.
            return Convert.ToInt32(Scalar("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", new[] { "'" + tableName.Replace("'", "''") + "'" })) > 0;
        }

        public void CreateTable(string tableName, string[] columnNames, string[] columnTypes, string[] columnConditions)
        {
            var columns = new string[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                // Types and conditions enter the statement as given, for example INTEGER and
                // PRIMARY KEY. Both arrays must be at least as long as columnNames.
                columns[i] = Name(columnNames[i]) + " " + columnTypes[i] + " " + columnConditions[i];
            }
            // IF NOT EXISTS keeps an existing table as it is, even when its columns differ from
            // these.
            Execute("CREATE TABLE IF NOT EXISTS " + Name(tableName) + " (" + string.Join(",", columns) + ")", new string[0]);
        }

        public void DropTable(string tableName)
        {
            Execute("DROP TABLE IF EXISTS " + Name(tableName), new string[0]);
        }

        public void DeleteAll(string tableName)
        {
            Execute("DELETE FROM " + Name(tableName), new string[0]);
        }

        private static string InsertSql(string verb, string tableName, string[] columnNames)
        {
            return verb + " INTO " + Name(tableName) + " (" + Names(columnNames) + ") VALUES (" + Parameters(0, columnNames.Length) + ")";
        }

        public void Insert(string tableName, string[] columnNames, string[] columnValues)
        {
            // columnValues[i] fills columnNames[i]; the two arrays must have the same length.
            Execute(InsertSql("INSERT", tableName, columnNames), columnValues);
        }

        public void BulkInsert(string tableName, List<string[]> columnNameList, List<string[]> columnValueList)
        {
            lock (sync)
            {
                // All rows commit together. If an Insert throws, the transaction is disposed
                // without Commit and rolls back.
                using (var transaction = connection.BeginTransaction())
                {
                    // Names and values are paired by index, and the count comes from
                    // columnNameList.
                    for (int i = 0; i < columnNameList.Count; i++)
                    {
                        Insert(tableName, columnNameList[i], columnValueList[i]);
                    }
                    transaction.Commit();
                }
            }
        }

        private static string Where(string[] keyNames, int start)
        {
            var conditions = new string[keyNames.Length];
            for (int i = 0; i < keyNames.Length; i++)
            {
                // Where(["a","b"], 2) gives WHERE "a" = @p2 AND "b" = @p3.
                conditions[i] = Name(keyNames[i]) + " = @p" + (start + i);
            }
            return " WHERE " + string.Join(" AND ", conditions);
        }

        public void Delete(string tableName, string[] keyNames, string[] keyValues)
        {
            // keyValues bind from @p0 in keyNames order.
            Execute("DELETE FROM " + Name(tableName) + Where(keyNames, 0), keyValues);
        }

        public void Update(string tableName, string[] columnNames, string[] columnValues, string primaryKey, string primaryKeyValue)
        {
            var sets = new string[columnNames.Length];
            for (int i = 0; i < columnNames.Length; i++)
            {
                sets[i] = Name(columnNames[i]) + " = @p" + i;
            }
            // With columns [name, price] and key ID the SQL becomes SET "name" = @p0,"price" = @p1
            // WHERE "ID" = @p2, so the key value is appended after the column values.
            var values = new List<string>(columnValues);
            values.Add(primaryKeyValue);
            Execute("UPDATE " + Name(tableName) + " SET " + string.Join(",", sets) + Where(new[] { primaryKey }, columnNames.Length), values.ToArray());
        }

        public void Replace(string tableName, string[] columnNames, string[] columnValues)
        {
            // On a unique or primary key clash SQLite deletes the old row and inserts this one, so
            // unlisted columns get their defaults rather than their old values.
            Execute(InsertSql("INSERT OR REPLACE", tableName, columnNames), columnValues);
        }

        public YxQueryResult SelectAll(string tableName)
        {
            var result = new YxQueryResult();
            lock (sync)
            {
                using (var command = Command("SELECT * FROM " + Name(tableName), new string[0]))
                using (var reader = command.ExecuteReader())
                {
                    // Names are read first so that Columns lines up with each row's object[].
                    // GetValues fills the row in column order, with NULL as DBNull.
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        result.Columns.Add(reader.GetName(i));
                    }
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        result.AddRow(row);
                    }
                }
            }
            // Every row has already been read into memory under the lock; the result is returned
            // after the lock is released.
            return result;
        }
    }
}
