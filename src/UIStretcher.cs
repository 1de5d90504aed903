/*
 * Sizes its GameObject through a UIStretch it finds or adds, scaling a design size in pixels,
 * width by height on an 800 by 480 reference screen, to the current screen. With Scale on, the
 * size is computed from scaleType; with it off, the Inspector's relativeSize and container go
 * straight to the UIStretch. Setting Scale reapplies at once.
 */
using UnityEngine;

public class UIStretcher : MonoBehaviour
{
    public enum ScaleType
    {
        Width,
        Height,
        Min,
        Both
    }

    public Camera uiCamera;
    public bool runOnlyOnce;

    public int width;
    public int height;
    public int origScreenWidth = 800;
    public int origScreenHeight = 480;

    public ScaleType scaleType = ScaleType.Min;

    public UIStretch uiStretch;
    public Vector2 relativeSize;
    public GameObject container;

    private bool scale = true;

    public bool Scale
    {
        get { return scale; }
        set
        {
            scale = value;
            Set();
        }
    }

    void Awake()
    {
        // Overrides whatever reference size the Inspector holds, so 800 by 480 always applies.
        origScreenWidth = 800;
        origScreenHeight = 480;
        Set();
        // With runOnlyOnce this component turns itself off after the first Set, and the UIStretch
        // gets the same flag.
        if (runOnlyOnce)
            enabled = false;
    }

    private void Set()
    {
        uiStretch = gameObject.GetComponent<UIStretch>();
        if (uiStretch == null)
            uiStretch = gameObject.AddComponent<UIStretch>();
        uiStretch.uiCamera = uiCamera;
        uiStretch.style = UIStretch.Style.Both;
        uiStretch.runOnlyOnce = runOnlyOnce;
        if (scale)
        {
            uiStretch.relativeSize = GetRelativeSize();
            uiStretch.container = null;
        }
        else
        {
            uiStretch.relativeSize = relativeSize;
            uiStretch.container = container;
        }
    }

    private Vector2 GetRelativeSize()
    {
        float relativeWidth = 0;
        float relativeHeight = 0;
        float logWidth = (Screen.width) * 1f / origScreenWidth;
        float logHeight = (Screen.height) * 1f / origScreenHeight;
        ScaleType type = scaleType;

        if (type == ScaleType.Min)
        {
            // A tie counts as Height; the smaller ratio is used for both axes, so the element
            // keeps its shape.
            bool isWidthMin = logWidth < logHeight;

            if (isWidthMin)
            {
                type = ScaleType.Width;
            }
            else
            {
                type = ScaleType.Height;
            }
        }

        switch (type)
        {
            case ScaleType.Width:
                // Example: on a 1600 by 1200 screen logWidth is 2 and logHeight 2.5, so Min picks
                // Width; a 200 by 100 design gets 200/800 = 0.25 of the width and 100*2/1200,
                // about 0.167, of the height, that is 400 by 200 pixels.
                relativeWidth = (width * 1f) / origScreenWidth;
                relativeHeight = (height * logWidth) / Screen.height;
                break;
            case ScaleType.Height:
                relativeWidth = (width * logHeight) / Screen.width;
                relativeHeight = (height * 1f) / origScreenHeight;
                break;
            case ScaleType.Min:
            case ScaleType.Both:
            default:
                // Both stretches each axis by its own ratio, which can change the aspect.
                relativeWidth = (width * 1f) / origScreenWidth;
                relativeHeight = (height * 1f) / origScreenHeight;
                break;
        }
        return new Vector2(relativeWidth, relativeHeight);
    }
}
