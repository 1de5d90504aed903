/*
 * Singleton hub that relays UI input to subscribers. HandlePressed, HandleDrag and HandleAction
 * each raise their event only when a handler is attached, and UIEvent components call HandleAction
 * on the shared instance.
 */
using jalriNor.Unity;
using jalriNor.UI;
using UnityEngine;

/*
 *  按钮动作处理器
 */
public class UIActionHandler : SingletonScript<UIActionHandler>
{

    /// <summary>
    /// Set when the registered singleton instance is destroyed; other copies being destroyed leave
    /// it unchanged.
    /// </summary>
    public static bool sIsDestroyed = false;

    /**
     * 按下与抬起事件
     **/
    public delegate void OnPressed(GameObject go, bool pressed);
    public event OnPressed onPressed;


    /**
     * 拖动事件
     **/
    public delegate void OnDrag(GameObject go, Vector2 drag);
    public event OnDrag onDrag;

    /**
     * 按钮点击动作
     */
    public delegate bool OnHandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent);
    public event OnHandleAction onHandleAction;


    public virtual void OnDestroy()
    {
        if (this == SingletonScript<UIActionHandler>.sInstance)
        {
            sIsDestroyed = true;
        }
    }

    public void HandlePressed(GameObject go, bool pressed)
    {
        if (onPressed != null)
        {
            onPressed(go, pressed);
        }
    }

    public void HandleDrag(GameObject go, Vector2 drag)
    {
        if (onDrag != null)
        {
            onDrag(go, drag);
        }
    }

    public void HandleAction(UIAction uiAction, string actionValue, UIEvent uiEvent)
    {
        var result = false;

        if (onHandleAction != null)
        {
            // With several subscribers attached, the multicast call returns only the last
            // handler's value.
            result = onHandleAction(uiAction, actionValue, uiEvent);
        }
    }

}
