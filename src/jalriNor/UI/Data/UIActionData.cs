/*
 * Serializable action record, the innermost level of the UI data tree.
 */
using System;
using UnityEngine.Events;

namespace jalriNor.UI.Data
{
    [Serializable]
    public class UIActionData : AbsUIData
    {
    }
}
