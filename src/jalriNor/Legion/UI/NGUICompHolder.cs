using UnityEngine;

namespace jalriNor.Legion.UI
{
    /// <summary>
    /// A view that is part of a screen: anchored and stretched on the screen, with its parts found by
    /// path, and clicks and drags on its buttons handed to it by its screen.
    /// </summary>
    public class NGUICompHolder : AbsNGUIHolder
    {
        public Vector2 relativeOffset;
        public Vector2 relativeSize;

        public NGUICompHolder(string prefabName) : base(prefabName)
        {
            relativeOffset = go.GetComponent<UIAnchor>().relativeOffset;
            relativeSize = go.GetComponent<UIStretch>().relativeSize;
        }

        public NGUICompHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize) : base(prefabName)
        {
            this.relativeOffset = relativeOffset;
            this.relativeSize = relativeSize;
            go.GetComponent<UIAnchor>().relativeOffset = relativeOffset;
            go.GetComponent<UIStretch>().relativeSize = relativeSize;
        }

        /// <summary>
        /// Called once the view belongs to its screen.
        /// </summary>
        public virtual void Init()
        {
        }

        public T GetComponent<T>(string childPath) where T : Component
        {
            Transform child = go.transform.Find(childPath);
            return child == null ? null : child.GetComponent<T>();
        }

        public GameObject GetChild(string childPath)
        {
            Transform child = go.transform.Find(childPath);
            return child == null ? null : child.gameObject;
        }

        public virtual void OnClick(GameObject go)
        {
        }

        public virtual void OnDrag(GameObject go, Vector2 delta)
        {
        }

        public virtual void Reset(params object[] messages)
        {
        }

        public virtual void Destroy()
        {
            Object.Destroy(go);
        }
    }
}
