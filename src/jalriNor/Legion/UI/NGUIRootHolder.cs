/*
 * Wraps the UI root prefab built by the base holder and exposes its Camera child as the parent for
 * every UI state.
 */
using UnityEngine;

namespace jalriNor.Legion.UI
{
    public class NGUIRootHolder : AbsNGUIHolder
    {
        private Transform rootTransform;

        public NGUIRootHolder(string prefabName) : base (prefabName)
        {
            rootTransform = this.go.transform.Find("Camera");
        }

        public Transform GetRootTransform()
        {
            return rootTransform;
        }
    }
}
