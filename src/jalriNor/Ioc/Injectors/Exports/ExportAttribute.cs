/*
 * Marks a class, property or field for export, optionally under a string key.
 */
using System;
using UnityEngine;

namespace jalriNor.Ioc.Injectors.Exports
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field
        )]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string key)
        {
            Key = key;
        }

        public virtual string Key { get; set; }

        /// <summary>
        /// A null key and an empty key both count as no key, the same rule the container uses for
        /// unkeyed entries.
        /// </summary>
        public virtual bool HasKey
        {
            get { return !string.IsNullOrEmpty(Key); }
        }
    }
}
