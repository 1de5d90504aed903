/*
 * Reads a class as a table: its name is the table's, its public fields and properties that are
 * not ignored (nor delegates) are the columns, and each column gives its SQL type and its value as
 * SQL literal text through its ColumnInfo.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Datas.Sqlites.Orm
{
    public static class ClassParser
    {
        /// <summary>
        /// Uses the runtime type of t, so a derived object names the derived table.
        /// </summary>
        public static string GetTableName<T>(T t)
        {
            return t.GetType().Name;
        }

        public static string GetTableName<T>()
        {
            // Resolves to the non-generic Type overload, which C# prefers over the generic one, so
            // the name is T's and not that of Type itself.
            return GetTableName(typeof(T));
        }

        public static string GetTableName(Type type)
        {
            return type.Name;
        }

        private static bool IsPrimaryKey(MemberInfo member)
        {
            ColumnAttribute attribute = (ColumnAttribute)Attribute.GetCustomAttribute(member, typeof(ColumnAttribute));
            return attribute != null && attribute.IsPrimaryKey;
        }

        /// <summary>
        /// Fields come first, then properties. Fields marked Ignore and delegate fields are
        /// skipped; properties need both a getter and a setter. With withPrimaryKey false the key
        /// member is dropped. Each public method below rebuilds this list, so their arrays line up
        /// by index.
        /// </summary>
        private static List<MemberInfo> GetColumns(Type type, bool withPrimaryKey)
        {
            List<MemberInfo> columns = new List<MemberInfo>();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                ColumnAttribute attribute = GetColumnAttribute(field);
                if ((attribute == null || !attribute.Ignore) && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                    && (withPrimaryKey || !IsPrimaryKey(field)))
                {
                    columns.Add(field);
                }
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ColumnAttribute attribute = GetColumnAttribute(property);
                if ((attribute == null || !attribute.Ignore) && property.CanRead && property.CanWrite
                    && (withPrimaryKey || !IsPrimaryKey(property)))
                {
                    columns.Add(property);
                }
            }
            return columns;
        }

        private static ColumnInfo NewColumnInfo(MemberInfo member)
        {
            // Any member that is not a field is taken as a property; GetColumns yields only those
            // two kinds.
            return member is FieldInfo ? ColumnInfoFactory.newColumnInfo((FieldInfo)member) : ColumnInfoFactory.newColumnInfo((PropertyInfo)member);
        }

        public static string[] GetColumnNames<T>(T t, bool withPrimaryKey)
        {
            return GetColumns(t.GetType(), withPrimaryKey).ConvertAll(m => m.Name).ToArray();
        }

        public static string[] GetColumnTypes<T>(T t, bool withPrimaryKey)
        {
            // A column whose type ColumnInfoFactory does not handle, such as a list field not
            // marked Ignore, throws NotSupportedException here.
            return GetColumns(t.GetType(), withPrimaryKey).ConvertAll(m => NewColumnInfo(m).GetColType()).ToArray();
        }

        public static string[] GetColumnConditions<T>(T t, bool withPrimaryKey)
        {
            // One entry per column: "PRIMARY KEY" for the key and an empty string for the rest.
            return GetColumns(t.GetType(), withPrimaryKey).ConvertAll(m => IsPrimaryKey(m) ? "PRIMARY KEY" : string.Empty).ToArray();
        }

        public static string[] GetColumnValues<T>(T t, bool withPrimaryKey)
        {
            // Each entry is the column's literal text from its ColumnInfo, in the same order as
            // GetColumnNames.
            return GetColumns(t.GetType(), withPrimaryKey).ConvertAll(m => NewColumnInfo(m).GetStr(t)).ToArray();
        }

        private static MemberInfo GetPrimaryKeyMember(Type type)
        {
            // Find takes the first key in column order, or null when no member is marked.
            return GetColumns(type, true).Find(IsPrimaryKey);
        }

        /// <summary>
        /// An integer primary key is SQLite's row id: the database numbers new rows itself.
        /// </summary>
        public static bool IsAutoIncreament<T>()
        {
            return IsAutoIncreament(typeof(T));
        }

        public static bool IsAutoIncreament(Type type)
        {
            MemberInfo key = GetPrimaryKeyMember(type);
            // False when there is no key; an int or long field key gives INTEGER and counts, a
            // float or double key gives FLOAT and does not.
            return key != null && NewColumnInfo(key).GetColType() == "INTEGER";
        }

        public static string GetPrimaryKey<T>(T t)
        {
            // With no key member, GetPrimaryKeyMember returns null and this throws
            // NullReferenceException.
            return GetPrimaryKeyMember(t.GetType()).Name;
        }

        public static string GetPrimaryKeyValue<T>(T t)
        {
            return NewColumnInfo(GetPrimaryKeyMember(t.GetType())).GetStr(t);
        }

        public static ColumnAttribute GetColumnAttribute(FieldInfo fieldInfo)
        {
            return (ColumnAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(ColumnAttribute));
        }

        public static ColumnAttribute GetColumnAttribute(PropertyInfo propertyInfo)
        {
            return (ColumnAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(ColumnAttribute));
        }

        public static string GetColumnName(FieldInfo fieldInfo)
        {
            return fieldInfo.Name;
        }

        public static string GetColumnName(PropertyInfo propertyInfo)
        {
            return propertyInfo.Name;
        }
    }
}
