using System;
using System.Collections;
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// Keeps objects in tables: one table per class, one column per field or property.
    /// </summary>
    public interface IOrm
    {
        void OpenConnection(string connectionString);
        void CloseConnection();
        bool IsTableExist<T>(T t);
        bool IsTableExist<T>();
        bool IsTableExist(Type type);
        void CreateTable<T>();
        void CreateTable<T>(T t);
        void CreateTable(Type type);
        void DeleteAll<T>();
        List<T> SelectAll<T>();
        IList SelectAll(Type type);
        void Insert<T>(T t);
        void BulkInsert<T>(List<T> list);
        void BulkInsert(IList list, Type type);
        void Delete<T>(T t);
        void Update<T>(T t);
        void InsertOrUpdate<T>(T t);
        void DropTable<T>();
    }

    /// <summary>
    /// A table row known by its id.
    /// </summary>
    public interface IDataItem<T>
    {
        T DataId { get; set; }
    }

    /// <summary>
    /// A column value that writes itself as text (ToString) and reads itself back.
    /// </summary>
    public interface IColumnParser
    {
        void FromString(string str);
    }
}
