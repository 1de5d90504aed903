/*
 * Base record for the UI data tree, giving every node a name.
 */

namespace jalriNor.UI.Data
{
    public class AbsUIData
    {
        public string name;
    }
}
