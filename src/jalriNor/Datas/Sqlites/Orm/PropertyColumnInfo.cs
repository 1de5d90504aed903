/*
 * Maps one reflected property to a SQLite column, with one subclass per kind of property value.
 * Each subclass reports a column type for table creation and renders the property's current value
 * as a SQL literal through GetStr. Through SetValue, it reads the value for the property's column
 * name from a ValueHolder, converts it to the property's type and assigns it. Numbers are written
 * bare, while text-like kinds are wrapped in quotes.
 */
using System.Reflection;
using System;

namespace jalriNor.Datas.Sqlites.Orm {
    public class LongPropColumnInfo : PropertyColumnInfo {
        public LongPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            
        }

        public override string GetColType()
        {
            return "INTEGER";
        }

        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            // A null value becomes an empty string rather than a NULL literal.
            return o == null ? string.Empty : o.ToString();
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            // When GetColumnName yields null or empty, nothing is read and the property keeps its
            // current value.
            if(!string.IsNullOrEmpty(columnName)) {
                // Convert.ToInt64 accepts whichever boxed numeric type the holder returns, and a
                // null from the holder becomes 0.
                long t = Convert.ToInt64(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, t, null);
            }
        }
    }

    public class FloatPropColumnInfo : PropertyColumnInfo {
        public FloatPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {

        }

        public override string GetColType()
        {
            return "FLOAT";
        }

        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            return o == null ? string.Empty : o.ToString();
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            // Logs the property name before converting, so a conversion that throws can be traced
            // to its property.
            jalriNor.Devs.Logger.D("FieldInfo:"+ this.propertyInfo.Name);
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                // Convert.ToSingle narrows a double read from the store, so a stored 1.23456789
                // comes back as roughly 1.234568f.
                float t = Convert.ToSingle(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, t, null);
            }
        }
    }

    public class BoolPropColumnInfo : PropertyColumnInfo {
        public BoolPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {

        }

        public override string GetColType()
        {
            // Booleans use a TEXT column, so they are kept as words, not as 0 and 1.
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            // bool.ToString gives "True" or "False", which is written inside double quotes, and
            // null is written as "false".
            return o == null ? "\"false\"" : "\""+o.ToString()+"\"";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                // Convert.ToBoolean parses the stored text without regard to case, so "True" and
                // "False" round-trip, and null gives false.
                bool t = Convert.ToBoolean(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, t, null);
            }
        }
    }

    public class DoublePropColumnInfo : PropertyColumnInfo {
        public DoublePropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {

        }

        public override string GetColType()
        {
            // Float and double both declare FLOAT, so the column does not show which width the
            // model uses.
            return "FLOAT";
        }

        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            return o == null ? string.Empty : o.ToString();
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                double t = Convert.ToDouble(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, t, null);
            }
        }
    }

    public class StrPropColumnInfo : PropertyColumnInfo {
        public StrPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            // Single quotes inside the text are doubled, which is SQL's escape inside a string
            // literal, so O'Neil becomes 'O''Neil'. A null is written as '', so null and empty
            // text are stored alike.
            return "'"+ (o == null ? string.Empty :  o.ToString().Replace("'", "''")) +"'";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                // Convert.ToString turns a null from the holder into an empty string, so a string
                // property is never set to null here.
                string t = Convert.ToString(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, t, null);
            }
        }
    }

    public class EnumPropColumnInfo : PropertyColumnInfo {
        public EnumPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            // The enum is stored by member name, so Color.Red is written as 'Red'. A value that
            // matches no named member makes Enum.GetName return null, which gives ''.
            return "'"+Enum.GetName(this.propertyInfo.PropertyType, this.propertyInfo.GetValue(obj, null)) +"'";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                string s = Convert.ToString(valueHolder.GetValue(columnName));
                // Enum.Parse is case-sensitive here and also accepts numeric text such as "3". It
                // throws for text that names no member, including the empty string.
                var e = Enum.Parse(this.propertyInfo.PropertyType, s);
                this.propertyInfo.SetValue(obj, e, null);
            }
        }
    }

    public class DateTimePropColumnInfo : PropertyColumnInfo {
        public DateTimePropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
           
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            // The round-trip "o" format keeps full tick precision and the DateTime's Kind, and
            // SetValue depends on both when it parses.
            return "'" + ((DateTime) this.propertyInfo.GetValue(obj, null)).ToString("o") + "'";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                string t = Convert.ToString(valueHolder.GetValue(columnName));
                // RoundtripKind restores the Kind recorded by the "o" format, so a UTC value
                // written by GetStr reads back as UTC rather than local time.
                this.propertyInfo.SetValue(obj, DateTime.Parse(t, null, System.Globalization.DateTimeStyles.RoundtripKind), null);
            }
        }
    }

    public class TimeSpanPropColumnInfo : PropertyColumnInfo {
        public TimeSpanPropColumnInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            
        }

        public override string GetColType()
        {
            return "TEXT";
        }

        public override string GetStr(object obj)
        {
            // TimeSpan.ToString gives the invariant form, such as 1.02:03:04, which TimeSpan.Parse
            // in SetValue reads back.
            return "'" + this.propertyInfo.GetValue(obj, null).ToString() + "'";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                string t = Convert.ToString(valueHolder.GetValue(columnName));
                this.propertyInfo.SetValue(obj, TimeSpan.Parse(t), null);
            }
        }
    }

    /// <summary>
    /// Handles a property whose type implements IColumnParser: its ToString text is stored, and
    /// FromString rebuilds it.
    /// </summary>
    public class ColumnPropParserInfo : PropertyColumnInfo {
        public ColumnPropParserInfo(PropertyInfo propertyInfo) : base(propertyInfo)
        {
            
        }

        public override string GetColType()
        {
            return "TEXT";
        }
        
        public override string GetStr(object obj)
        {
            object o = this.propertyInfo.GetValue(obj, null);
            return "'" + (o == null ? string.Empty : o.ToString().Replace("'", "''")) + "'";
        }

        public override void SetValue(object obj, ValueHolder valueHolder)
        {
            string columnName = ClassParser.GetColumnName(this.propertyInfo);
            if (!string.IsNullOrEmpty(columnName))
            {
                // This is a direct cast, unlike the Convert calls in the other classes, so the
                // holder must return a string or null for this column.
                string t = (string)valueHolder.GetValue(columnName);
                object handler = this.propertyInfo.GetValue(obj, null);
                // An instance already on the object is reused and refilled. Only a null one is
                // replaced by a new instance, which needs a public parameterless constructor.
                if(handler == null) {
                    handler = Activator.CreateInstance(this.propertyInfo.PropertyType);
                }
                ((IColumnParser)handler).FromString(t);
                // Writing the handler back stores a newly created instance. It also stores a
                // value-type handler, whose FromString changed only the boxed copy.
                this.propertyInfo.SetValue(obj, handler, null);
            }
        }
    }
}
