using UnityEngine;
using jalriNor.UI;

namespace jalriNor.Legion.UI
{
    /// <summary>
    /// A screen made of NGUI views under one game object named after the screen's type, which is
    /// also its key. The views are made by Init, when the screen is made.
    /// </summary>
    public abstract class AbsNGUIState : AbsCoroutineUIState
    {
        public GameObject go;

        public AbsNGUIState()
        {
            go = new GameObject(GetType().Name);
            Init();
        }

        public abstract void Init();

        public override void Prepare()
        {
        }

        public override string Key()
        {
            return GetType().Name;
        }

        public void Active(bool active)
        {
            go.SetActive(active);
        }

        public virtual void Destroy()
        {
            Object.Destroy(go);
        }
    }
}
