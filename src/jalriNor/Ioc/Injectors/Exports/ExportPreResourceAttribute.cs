/*
 * Loads an asset from a Resources folder by its path and passes it to Injector as an exporter, or
 * logs a warning when nothing is found there.
 */
using System;
using UnityEngine;

namespace jalriNor.Ioc.Injectors.Exports
{
    /// <summary>
    /// 使用Resource目录下的资源文件
    /// </summary>
    public class ExportPreResourceAttribute : ExportPreAttribute
    {
        public ExportPreResourceAttribute(string path)
        {
            Path = path;
        }

        public virtual string Path { get; set; }

        /// <summary>
        /// The type argument is not used. Resources.Load returns null for a missing path, which
        /// leads to the warning instead of a registration.
        /// </summary>
        public override void Load(Type type)
        {
            UnityEngine.Object resource = Resources.Load(Path);
            if (resource == null)
            {
                Debug.LogWarning("Resource "+ Path + " is not found");
            }
            else
            {
                Injector.AddExporter(resource);
            }
        }
    }
}
