// Stands in for NGUI's UIAnchor and UIStretch: they hold their layout settings and move nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public GameObject container;
    public bool runOnlyOnce;
    public Vector2 relativeOffset = Vector2.zero;
}

public class UIStretch : MonoBehaviour
{
    public enum Style { None, Both }

    public Camera uiCamera;
    public GameObject container;
    public Style style = Style.None;
    public bool runOnlyOnce;
    public Vector2 relativeSize = Vector2.one;
}
