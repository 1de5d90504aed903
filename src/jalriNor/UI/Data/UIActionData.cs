/*
 * Serializable action record, the innermost level of the UI data tree.
 */
using System;

namespace jalriNor.UI.Data
{
    [Serializable]
    public class UIActionData : AbsUIData
    {
    }
}
