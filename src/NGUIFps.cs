using UnityEngine;

public class NGUIFps : MonoBehaviour
{
    public UILabel uiLabel;
    public float updateInterval = 0.5f;

    private float accum;
    private int frames;
    private float timeleft;

    void Start()
    {
        uiLabel = GetComponent<UILabel>();
    }

    void Update()
    {
    }
}
