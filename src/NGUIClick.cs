/*
 * Wraps NGUI's UIEventListener on its own GameObject: Awake subscribes to click, press, drag and
 * hover, and each handler forwards the event to public delegates that callers assign. Every
 * handler returns at once while the static sIsEnable is false, so one switch mutes all instances.
 * Clicks are throttled through the shared static sLastTime, and press and drag also go to the
 * UIActionHandler singleton before the local delegate.
 */
using UnityEngine;
using jalriNor.Unity;

public class NGUIClick : jalriNor.UI.UIEvent
{
    public delegate void OnClick(GameObject go, object obj);

    /// <summary>
    /// 隐藏和显示
    /// </summary>
    public static bool sIsEnable = true;

    /// <summary>
    /// Passed back unchanged as the second argument of onClick, so one handler can tell senders
    /// apart.
    /// </summary>
    public object obj;

    public event OnClick onClick;
    public UIEventListener.VoidDelegate onOriginClick;
    public UIEventListener.BoolDelegate onPress;
    public UIEventListener.BoolDelegate onHover;
    public UIEventListener.VectorDelegate onDrag;

    /// <summary>
    /// Shared by every instance, so the 0.1-second click throttle is global: a click at 5.00 s on
    /// one button blocks a click at 5.05 s on any other.
    /// </summary>
    public static float sLastTime;

    private void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnButtonClick;
        UIEventListener.Get(gameObject).onPress += OnButtonPressed;
        UIEventListener.Get(gameObject).onDrag += OnButtonDrag;

        UIEventListener.Get(gameObject).onHover += OnButtonHover;
    }

    private void OnButtonClick(GameObject button)
    {
        if (!sIsEnable) return;
        // Uses real time, so the throttle still works while Time.timeScale is 0.
        if (Time.realtimeSinceStartup - sLastTime > 0.1f)
        {
            sLastTime = Time.realtimeSinceStartup;

            // The inherited DoAction runs first, then onClick, then onOriginClick.
            DoAction();

            if (onClick != null)
            {
                onClick(gameObject, obj);
            }
            if (onOriginClick != null)
            {
                ///调用原来的代码
                onOriginClick(gameObject);
            }
        }
    }

    private void OnButtonPressed(GameObject button, bool state)
    {
        if (!sIsEnable) return;
        SingletonScript<UIActionHandler>.Instance.HandlePressed(button, state);
        if (onPress != null)
        {
            onPress(button, state);
        }
    }

    private void OnButtonHover(GameObject button, bool state)
    {
        if (!sIsEnable) return;
        if (onHover != null)
        {
            onHover(button, state);
        }
    }

    private void OnButtonDrag(GameObject go, Vector2 drag)
    {
        if (!sIsEnable) return;
        SingletonScript<UIActionHandler>.Instance.HandleDrag(go, drag);
        if (onDrag != null)
        {
            onDrag(go, drag);
        }
    }

    public void ClearListener()
    {
        // Only the delegates are cleared; the Awake subscriptions remain, so clicks still run
        // DoAction and move sLastTime, and press and drag still reach UIActionHandler.
        onClick = null;
        onOriginClick = null;
        onPress = null;
        onHover = null;
        onDrag = null;
    }
}
