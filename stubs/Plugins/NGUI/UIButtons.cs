// Stands in for NGUI's UIButton and UIImageButton: the image button swaps its target sprite on hover and press.
using UnityEngine;

public class UIButton : MonoBehaviour { }

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    UISprite Target()
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
        return target;
    }

    void Show(string sprite)
    {
        var t = Target();
        if (t != null && !string.IsNullOrEmpty(sprite)) t.spriteName = sprite;
    }

    void Awake() { Target(); }
    void OnEnable() { Show(normalSprite); }
    void OnHover(bool isOver) { Show(isOver ? hoverSprite : normalSprite); }
    void OnPress(bool pressed) { Show(pressed ? pressedSprite : normalSprite); }
}
