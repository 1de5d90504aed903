/*
 * Import marker for the component of type compType on a GameObject. compType can only be set as a
 * named argument, because no constructor takes it.
 */
namespace jalriNor.Ioc.Injectors.Imports
{
    /// <summary>
    /// go中对应的类型是compType的组件 
    /// </summary>
    public class ImportCompAttribute : ImportGoAttribute
    {
        /// <summary>
        /// 组件类型 
        /// </summary>
        public System.Type compType;

        public ImportCompAttribute() : base()
        {
        }
    }
}
