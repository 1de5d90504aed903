// Stands in for NGUI's UISlider: a 0..1 value that notifies on change and follows drags on itself or its thumb.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public enum Direction { Horizontal, Vertical }
    public delegate void OnValueChange(float val);

    public Transform thumb;
    public Direction direction = Direction.Horizontal;
    public OnValueChange onValueChange;

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            ForceUpdate();
        }
    }

    /// <summary>
    /// Only calls the onValueChange delegate: NGUI's slider also resizes its foreground and moves
    /// its thumb, which here stay put.
    /// </summary>
    public void ForceUpdate()
    {
        if (onValueChange != null) onValueChange(mValue);
    }

    void Start()
    {
        if (thumb != null && thumb != transform) UIEventListener.Get(thumb.gameObject).onDrag += (go, delta) => OnDrag(delta);
    }

    void OnDrag(Vector2 delta)
    {
        int length = 0;
        foreach (var w in GetComponentsInChildren<UIWidget>())
            length = Mathf.Max(length, direction == Direction.Horizontal ? w.width : w.height);
        if (length <= 0) length = 100;
        value = mValue + (direction == Direction.Horizontal ? delta.x : delta.y) / length;
    }
}
