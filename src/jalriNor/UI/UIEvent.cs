/*
 * Holds an action and its value; DoAction passes both, plus this component, to the shared
 * UIActionHandler.
 */
using UnityEngine;

namespace jalriNor.UI
{
    public class UIEvent:MonoBehaviour
    {
        public UIAction uiAction;
        public string actionValue;

        /// <summary>
        /// 处理动作
        /// </summary>
        public void DoAction()
        {
            UIActionHandler.Instance.HandleAction(uiAction, actionValue, this);
        }
    }
}
