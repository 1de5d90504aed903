/*
 * Turns model objects into table names, column arrays and value strings through ClassParser, then
 * hands them to YxSqliteHelper, which runs the SQL. Calls that have only a type build a throwaway
 * instance with Activator, so models need a public parameterless constructor. For column lists,
 * inserts pass ClassParser the inverse of the type's auto-increment flag, whereas table creation,
 * Update, InsertOrUpdate and SelectAll always pass true. SelectAll reads a whole table and
 * rebuilds one object per row: for each mapped field and property, a ColumnInfo pulls its value
 * from the row by column name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.YxSqlite;

namespace jalriNor.Datas.Sqlites.Orm
{
    public class YxSqliteOrmHelper : IOrm
    {
        /// <summary>
        /// Holds the lower-level helper that runs every statement. Both constructors create it.
        /// </summary>
        public YxSqliteHelper sqliteHelper;

        public YxSqliteOrmHelper(string dbName)
        {
            this.sqliteHelper = new YxSqliteHelper(dbName);
        }

        public YxSqliteOrmHelper()
        {
            this.sqliteHelper = new YxSqliteHelper();
        }

        public void OpenConnection(string connectionString)
        {
            this.sqliteHelper.OpenConnection(connectionString);
        }

        public void CloseConnection()
        {
            if (this.sqliteHelper != null)
            {
                this.sqliteHelper.CloseConnection();
            }
        }

        public bool IsTableExist<T>(T t)
        {
            string tableName = ClassParser.GetTableName<T>(t);
            return this.sqliteHelper.IsTableExist(tableName);
        }

        public bool IsTableExist<T>()
        {
            string tableName = ClassParser.GetTableName<T>();
            return this.sqliteHelper.IsTableExist(tableName);
        }

        public bool IsTableExist(Type type)
        {
            // The type-based call goes through the generic method with T as object, so the table
            // name comes from what ClassParser reads off the instance itself.
            object obj = Activator.CreateInstance(type);
            return this.IsTableExist<object>(obj);
        }

        public void CreateTable<T>()
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor. The instance
            // only feeds ClassParser and is not kept.
            T obj = Activator.CreateInstance<T>();
            this.CreateTable<T>(obj);
        }

        public void CreateTable<T>(T t)
        {
            string tableName = ClassParser.GetTableName<T>(t);
            // The names, types and conditions come from the same instance with the same flag and
            // are passed side by side, so entry i of each describes one column.
            string[] columnNames = ClassParser.GetColumnNames<T>(t, true);
            string[] columnTypes = ClassParser.GetColumnTypes<T>(t, true);
            string[] columnConditions = ClassParser.GetColumnConditions<T>(t, true);
            this.sqliteHelper.CreateTable(tableName, columnNames, columnTypes, columnConditions);
        }

        public void CreateTable(Type type)
        {
            object t = Activator.CreateInstance(type);
            this.CreateTable<object>(t);
        }

        public void DropTable<T>()
        {
            T t = Activator.CreateInstance<T>();
            string tableName = ClassParser.GetTableName<T>(t);
            this.sqliteHelper.DropTable(tableName);
        }

        public void Insert<T>(T t)
        {
            // The flag below is the inverse of this one, and names and values share it, so the two
            // arrays stay paired.
            bool isAutoIncreament = ClassParser.IsAutoIncreament<T>();
            string tableName = ClassParser.GetTableName<T>(t);
            string[] columnNames = ClassParser.GetColumnNames<T>(t, !isAutoIncreament);
            string[] columnValues = ClassParser.GetColumnValues<T>(t, !isAutoIncreament);
            this.sqliteHelper.Insert(tableName, columnNames, columnValues);
        }

        public void BulkInsert<T>(List<T> list)
        {
            bool isAutoIncreament = ClassParser.IsAutoIncreament<T>();
            // The table name comes from T alone, so it is available even for an empty list. Each
            // element then gets its own name and value arrays, and all of them go to
            // YxSqliteHelper in one call.
            string tableName = ClassParser.GetTableName<T>();
            List<string[]> columnNameList = new List<string[]>();
            List<string[]> columnValueList = new List<string[]>();
            for (int i = 0; i < list.Count; i++)
            {
                T t = list[i];
                string[] columnNames = ClassParser.GetColumnNames<T>(t, !isAutoIncreament);
                string[] columnValues = ClassParser.GetColumnValues<T>(t, !isAutoIncreament);
                columnNameList.Add(columnNames);
                columnValueList.Add(columnValues);
            }
            this.sqliteHelper.BulkInsert(tableName, columnNameList, columnValueList);
        }

        public void BulkInsert(IList list, Type type)
        {
            bool isAutoIncreament = ClassParser.IsAutoIncreament(type);
            // This overload reads the auto-increment flag and the table name from the Type, while
            // names and values come from each element treated as object.
            string tableName = ClassParser.GetTableName(type);
            List<string[]> columnNameList = new List<string[]>();
            List<string[]> columnValueList = new List<string[]>();
            for (int i = 0; i < list.Count; i++)
            {
                object t = list[i];
                string[] columnNames = ClassParser.GetColumnNames<object>(t, !isAutoIncreament);
                string[] columnValues = ClassParser.GetColumnValues<object>(t, !isAutoIncreament);
                columnNameList.Add(columnNames);
                columnValueList.Add(columnValues);
            }
            this.sqliteHelper.BulkInsert(tableName, columnNameList, columnValueList);
        }

        public void Delete<T>(T t)
        {
            string tableName = ClassParser.GetTableName<T>(t);
            string primaryKey = ClassParser.GetPrimaryKey<T>(t);
            string primaryKeyValue = ClassParser.GetPrimaryKeyValue<T>(t);
            // The row is matched by primary key only, sent as a one-element name array and value
            // array.
            this.sqliteHelper.Delete(tableName, new string[]{primaryKey}, new string[]{primaryKeyValue});
        }

        public void DeleteAll<T>()
        {
            // A fresh instance is built only so that ClassParser can read the table name.
            T t = Activator.CreateInstance<T>();
            string tableName = ClassParser.GetTableName<T>(t);
            this.sqliteHelper.DeleteAll(tableName);
        }

        public void Update<T>(T t)
        {
            string tableName = ClassParser.GetTableName<T>(t);
            string primaryKey = ClassParser.GetPrimaryKey<T>(t);
            string primaryKeyValue = ClassParser.GetPrimaryKeyValue<T>(t);
            string[] columnNames = ClassParser.GetColumnNames<T>(t, true);
            string[] columnValues = ClassParser.GetColumnValues<T>(t, true);
            // Every column is sent, and the primary key name and value pick the row to change.
            this.sqliteHelper.Update(tableName, columnNames, columnValues, primaryKey, primaryKeyValue);
        }

        public void InsertOrUpdate<T>(T t)
        {
            string tableName = ClassParser.GetTableName<T>(t);
            string[] columnNames = ClassParser.GetColumnNames<T>(t, true);
            string[] columnValues = ClassParser.GetColumnValues<T>(t, true);
            // Every column is passed to Replace, so whether a row is added or overwritten depends
            // on how Replace matches existing rows.
            this.sqliteHelper.Replace(tableName, columnNames, columnValues);
        }

        public List<T> SelectAll<T>()
        {
            // One throwaway instance supplies the table name and member lists, and each result row
            // then gets its own new instance.
            T t = Activator.CreateInstance<T>();
            List<T> list = new List<T>();
            string tableName = ClassParser.GetTableName<T>(t);
            FieldInfo[] fields = ClassHelper.GetFields<T>(t);
            PropertyInfo[] properties = ClassHelper.GetProperties<T>(t);
            string[] columnNames = ClassParser.GetColumnNames<T>(t, true);
            YxQueryResult qr = this.sqliteHelper.SelectAll(tableName);
            for (int j = 0; j < qr.Rows.Count; j++)
            {
                T item = Activator.CreateInstance<T>();
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo fieldInfo = fields[i];
                    ColumnAttribute columnAttribute = ClassParser.GetColumnAttribute(fieldInfo);
                    // A member with no ColumnAttribute is mapped by default, and only an attribute
                    // with Ignore set skips it.
                    if (columnAttribute == null || !columnAttribute.Ignore)
                    {
                        // Fields of delegate type, whose base type is MulticastDelegate, are not
                        // filled from the row.
                        if (fieldInfo.FieldType.BaseType != typeof(MulticastDelegate))
                        {
                            ColumnInfo columnInfo = ColumnInfoFactory.newColumnInfo(fieldInfo);
                            // Each YxSqlValueHolder wraps the column name list and the current
                            // row, so the ColumnInfo can find its value by column name.
                            columnInfo.SetValue(item, new YxSqlValueHolder(qr.Columns, qr.Rows[j]));
                        }
                    }
                }
                for (int k = 0; k < properties.Length; k++)
                {
                    PropertyInfo propertyInfo = properties[k];
                    ColumnAttribute columnAttribute = ClassParser.GetColumnAttribute(propertyInfo);
                    if (columnAttribute == null || !columnAttribute.Ignore)
                    {
                        ColumnInfo columnInfo = ColumnInfoFactory.newColumnInfo(propertyInfo);
                        columnInfo.SetValue(item, new YxSqlValueHolder(qr.Columns, qr.Rows[j]));
                    }
                }
                list.Add(item);
            }
            return list;
        }

        public IList SelectAll(Type type)
        {
            object t = Activator.CreateInstance(type);
            // The list is built as List<type> through reflection, so a list cached under this Type
            // by SqliteOrmModel still passes ModelCache's List<T> cast in Get<T>.
            Type listType = typeof(List<>).MakeGenericType(new Type[]{ type });
            IList list = Activator.CreateInstance(listType) as IList;
            string tableName = ClassParser.GetTableName<object>(t);
            FieldInfo[] fields = ClassHelper.GetFields<object>(t);
            PropertyInfo[] properties = ClassHelper.GetProperties<object>(t);
            string[] columnNames = ClassParser.GetColumnNames<object>(t, true);
            YxQueryResult qr = this.sqliteHelper.SelectAll(tableName);
            for (int j = 0; j < qr.Rows.Count; j++)
            {
                // Each row gets a new instance of the runtime type, filled the same way as in the
                // generic SelectAll.
                object item = Activator.CreateInstance(type);
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo fieldInfo = fields[i];
                    ColumnAttribute columnAttribute = ClassParser.GetColumnAttribute(fieldInfo);
                    if (columnAttribute == null || !columnAttribute.Ignore)
                    {
                        if (fieldInfo.FieldType.BaseType != typeof(MulticastDelegate))
                        {
                            ColumnInfo columnInfo = ColumnInfoFactory.newColumnInfo(fieldInfo);
                            columnInfo.SetValue(item, new YxSqlValueHolder(qr.Columns, qr.Rows[j]));
                        }
                    }
                }
                for (int k = 0; k < properties.Length; k++)
                {
                    PropertyInfo propertyInfo = properties[k];
                    ColumnAttribute columnAttribute = ClassParser.GetColumnAttribute(propertyInfo);
                    if (columnAttribute == null || !columnAttribute.Ignore)
                    {
                        ColumnInfo columnInfo = ColumnInfoFactory.newColumnInfo(propertyInfo);
                        columnInfo.SetValue(item, new YxSqlValueHolder(qr.Columns, qr.Rows[j]));
                    }
                }
                list.Add(item);
            }
            return list;
        }
    }
}
