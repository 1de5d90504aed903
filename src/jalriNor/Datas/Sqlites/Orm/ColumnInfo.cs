/*
 * A column of a table: its SQL type, its value as SQL literal text (strings quoted with '' for ',
 * booleans as "True"/"False", numbers in invariant culture) and how a read value is set back on
 * the object. Data classes keep their columns in public fields of type int, float, bool and
 * string; properties use the PropertyColumnInfo kinds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace jalriNor.Datas.Sqlites.Orm
{
    public abstract class ColumnInfo
    {
        /// <summary>
        /// GetColType names the SQL type, GetStr gives the member's value as literal text for a
        /// statement, and SetValue writes a row's value back onto the object.
        /// </summary>
        public abstract string GetColType();
        public abstract string GetStr(object obj);
        public abstract void SetValue(object obj, ValueHolder valueHolder);
    }

    public abstract class PropertyColumnInfo : ColumnInfo
    {
        protected PropertyInfo propertyInfo;

        public PropertyColumnInfo(PropertyInfo propertyInfo)
        {
            this.propertyInfo = propertyInfo;
        }
    }

    public abstract class FieldColumnInfo : ColumnInfo
    {
        protected FieldInfo fieldInfo;

        public FieldColumnInfo(FieldInfo fieldInfo)
        {
            this.fieldInfo = fieldInfo;
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            // The value is found by the field's own name, so the column must carry that name.
            object value = valueHolder.GetValue(ClassParser.GetColumnName(this.fieldInfo));
            // A null (missing column or DBNull) takes DefaultValue; ChangeType then converts to
            // the field type, e.g. a long 5 becomes int 5 and "True" becomes true, and a value too
            // big for the field throws OverflowException.
            this.fieldInfo.SetValue(obj, Convert.ChangeType(value ?? DefaultValue(), this.fieldInfo.FieldType, CultureInfo.InvariantCulture));
        }

        protected virtual object DefaultValue()
        {
            // Boxed int 0, which ChangeType also turns into 0L, 0f or 0.0 for long, float and
            // double fields.
            return 0;
        }
    }

    public class IntFieldColumnInfo : FieldColumnInfo
    {
        public IntFieldColumnInfo(FieldInfo fieldInfo) : base(fieldInfo)
        {
        }

        public override string GetColType()
        {
            return "INTEGER";
        }

        public override string GetStr(object obj)
        {
            // Invariant culture keeps the decimal point, so 1.5 is written 1.5 even where the
            // current culture uses a comma.
            return Convert.ToString(this.fieldInfo.GetValue(obj), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Shares GetStr and the default 0 with int columns; only the SQL type differs.
    /// </summary>
    public class FloatFieldColumnInfo : IntFieldColumnInfo
    {
        public FloatFieldColumnInfo(FieldInfo fieldInfo) : base(fieldInfo)
        {
        }

        public override string GetColType()
        {
            return "FLOAT";
        }
    }

    public class BoolFieldColumnInfo : FieldColumnInfo
    {
        public BoolFieldColumnInfo(FieldInfo fieldInfo) : base(fieldInfo)
        {
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            // Writes the bool's ToString inside double quotes, e.g. "True"; ChangeType in SetValue
            // parses "True" or "False" back to a bool.
            return "\"" + this.fieldInfo.GetValue(obj) + "\"";
        }

        protected override object DefaultValue()
        {
            return false;
        }
    }

    public class StrFieldColumnInfo : FieldColumnInfo
    {
        public StrFieldColumnInfo(FieldInfo fieldInfo) : base(fieldInfo)
        {
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            object o = this.fieldInfo.GetValue(obj);
            // A null string is written as '' and each ' is doubled, e.g. it's becomes 'it''s', so
            // the quote cannot end the literal early.
            return "'" + (o == null ? string.Empty : o.ToString().Replace("'", "''")) + "'";
        }

        protected override object DefaultValue()
        {
            // A missing or null column reads back as an empty string, not null.
            return string.Empty;
        }
    }

    public static class ColumnInfoFactory
    {
        public static ColumnInfo newColumnInfo(FieldInfo fieldInfo)
        {
            Type type = fieldInfo.FieldType;
            // long fields share the int column and double fields the float one, so they get
            // INTEGER and FLOAT.
            if (type == typeof(int) || type == typeof(long))
            {
                return new IntFieldColumnInfo(fieldInfo);
            }
            if (type == typeof(float) || type == typeof(double))
            {
                return new FloatFieldColumnInfo(fieldInfo);
            }
            if (type == typeof(bool))
            {
                return new BoolFieldColumnInfo(fieldInfo);
            }
            if (type == typeof(string))
            {
                return new StrFieldColumnInfo(fieldInfo);
            }
            // Any other field type, such as a list or a nested object, cannot be a column unless
            // it is marked Ignore.
            throw new NotSupportedException("No column for field " + fieldInfo.Name + " of type " + type);
        }

        public static ColumnInfo newColumnInfo(PropertyInfo propertyInfo)
        {
            Type type = propertyInfo.PropertyType;
            // Properties have more kinds than fields: enums, DateTime, TimeSpan and IColumnParser
            // types are handled as well. Checks run in order and the first match wins.
            if (type == typeof(long) || type == typeof(int))
            {
                return new LongPropColumnInfo(propertyInfo);
            }
            if (type == typeof(float))
            {
                return new FloatPropColumnInfo(propertyInfo);
            }
            if (type == typeof(bool))
            {
                return new BoolPropColumnInfo(propertyInfo);
            }
            if (type == typeof(double))
            {
                return new DoublePropColumnInfo(propertyInfo);
            }
            if (type == typeof(string))
            {
                return new StrPropColumnInfo(propertyInfo);
            }
            if (type.IsEnum)
            {
                return new EnumPropColumnInfo(propertyInfo);
            }
            if (type == typeof(DateTime))
            {
                return new DateTimePropColumnInfo(propertyInfo);
            }
            if (type == typeof(TimeSpan))
            {
                return new TimeSpanPropColumnInfo(propertyInfo);
            }
            if (typeof(IColumnParser).IsAssignableFrom(type))
            {
                return new ColumnPropParserInfo(propertyInfo);
            }
            throw new NotSupportedException("No column for property " + propertyInfo.Name + " of type " + type);
        }
    }

    /// <summary>
    /// The values of one row, looked up by column name.
    /// </summary>
    public abstract class ValueHolder
    {
        /// <summary>
        /// FieldColumnInfo.SetValue treats a null result as absent and uses its default instead.
        /// </summary>
        public abstract object GetValue(string columnName);
    }

    /// <summary>
    /// A row of a query result. A column the row lacks (a table made by an older version) reads as
    /// null.
    /// </summary>
    public class YxSqlValueHolder : ValueHolder
    {
        private List<string> columns;
        private object[] row;

        public YxSqlValueHolder(List<string> columns, object[] row)
        {
            this.columns = columns;
            this.row = row;
        }

        public override object GetValue(string columnName)
        {
            // Linear lookup by exact name; columns[i] names row[i], so both lists must be in the
            // same order.
            int index = columns.IndexOf(columnName);
            // DBNull becomes null too, so an SQL NULL and an absent column both end in the field's
            // default.
            return index < 0 || row[index] is DBNull ? null : row[index];
        }
    }
}
