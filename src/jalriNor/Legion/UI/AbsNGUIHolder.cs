using UnityEngine;

namespace jalriNor.Legion.UI
{
    /// <summary>
    /// Holds one NGUI view: an instance of the prefab UIPrefab/&lt;prefabName&gt;, named as the prefab.
    /// </summary>
    public abstract class AbsNGUIHolder
    {
        public GameObject go;

        public AbsNGUIHolder(string prefabName)
        {
            go = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/" + prefabName));
            go.name = prefabName;
        }
    }
}
