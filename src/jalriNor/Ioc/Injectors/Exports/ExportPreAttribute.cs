/*
 * An export that is loaded before any injection: LoadServices finds every class of the game that
 * carries such an attribute and lets the attribute load it.
 */
using System;

namespace jalriNor.Ioc.Injectors.Exports
{
    public abstract class ExportPreAttribute : ExportAttribute
    {
        public abstract void Load(Type type);

        public static void LoadServices()
        {
            foreach (Type type in typeof(ExportPreAttribute).Assembly.GetTypes())
            {
                foreach (ExportPreAttribute attribute in type.GetCustomAttributes(typeof(ExportPreAttribute), false))
                {
                    attribute.Load(type);
                }
            }
        }
    }
}
