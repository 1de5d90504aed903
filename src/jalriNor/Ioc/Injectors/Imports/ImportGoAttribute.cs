/*
 * GameObject import marker whose GoName, like Key, can only be given as a named argument, because
 * its only constructor takes no arguments.
 */
namespace jalriNor.Ioc.Injectors.Imports
{
    public class ImportGoAttribute : ImportAttribute
    {
        public ImportGoAttribute() : base()
        {
        }
        
        /// <summary>
        /// Sets or gets the Go Name.
        /// </summary>
        public string GoName { get; set; }
    }
}
