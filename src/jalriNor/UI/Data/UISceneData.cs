/*
 * Serializable scene record in the UI data tree, holding its list of state records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI.Data
{
    [Serializable]
    public class UISceneData : AbsUIData
    {
        public List<UIStateData> uiStateDatas = new List<UIStateData>();
    }
}
