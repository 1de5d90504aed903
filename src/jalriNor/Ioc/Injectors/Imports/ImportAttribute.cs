/*
 * Marks a field or property to receive an injected value, optionally looked up by a string key.
 * HasKey is false for both a null and an empty key.
 */
using System;
using jalriNor.Devs;


namespace jalriNor.Ioc.Injectors.Imports
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ImportAttribute : Attribute
    {
        public ImportAttribute()
        {
        }

        public ImportAttribute(string key)
        {
            Key = key;
        }

        public virtual string Key { get; set; }

        public virtual bool HasKey
        {
            get { return !string.IsNullOrEmpty(Key); }
        }
    }
}
