/*
 * Serializable state record in the UI data tree, holding its list of action records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI.Data
{
    [Serializable]
    public class UIStateData : AbsUIData
    {
        public List<UIActionData> uiActionDatas = new List<UIActionData>();
    }
}
