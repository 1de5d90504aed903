/*
 * Serializable root of the UI data tree, holding its list of scene records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI.Data
{
    [Serializable]
    public class UIManagerData : AbsUIData
    {
        public List<UISceneData> uiSceneDatas = new List<UISceneData>();
    }
}
