using System;

namespace jalriNor.Datas.Sqlites.Orm.Attributes
{
    /// <summary>
    /// How a field or property is kept in its table: the primary key, designer data refreshed when
    /// the data version changes (Upgrade), or not a column at all (Ignore). A column with no
    /// attribute is the player's state.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }

        public bool Upgrade { get; set; }

        public bool Ignore { get; set; }
    }
}
