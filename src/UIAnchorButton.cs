/*
 * Shifts a UIAnchor's relativeOffset by a fixed offset while a GameObject is pressed and restores
 * it on release.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Anchor Button")]
public class UIAnchorButton : MonoBehaviour
{
    public GameObject targetGo;
    public UIAnchor targetAnchor;
    public Vector2 normalAnchor;
    public Vector2 pressedAnchor;
    public Vector2 offset = new Vector2(0.02f,-0.01f);

    void Start()
    {
        if (targetGo == null)
        {
            targetGo = gameObject;
        }
        if (targetAnchor == null)
        {
            targetAnchor = GetComponent<UIAnchor>();
        }
        // The resting offset is read once here; with the default offset, (0.1, 0.5) becomes (0.12,
        // 0.49) while pressed.
        normalAnchor = targetAnchor.relativeOffset;
        pressedAnchor = normalAnchor + offset;
        UIEventListener.Get(targetGo).onPress+=OnGoPress; 

    }

    public void OnGoPress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            targetAnchor.relativeOffset = pressedAnchor;
        }
        else
        {
            targetAnchor.relativeOffset = normalAnchor;
        }
    }
}
