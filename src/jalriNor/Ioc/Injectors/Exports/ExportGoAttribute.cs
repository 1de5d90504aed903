/*
 * Keyless export marker for GameObjects that adds nothing to ExportAttribute beyond its own type.
 */
using UnityEngine;

namespace jalriNor.Ioc.Injectors.Exports
{
    /// <summary>
    /// 导出GameObject使用
    /// </summary>
    public class ExportGoAttribute : ExportAttribute
    {
        public ExportGoAttribute() : base()
        {
        }
    }
}
