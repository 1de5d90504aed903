/*
 * Shows an average frame rate on a UILabel: each frame adds timeScale divided by deltaTime, and
 * every updateInterval seconds the mean is written as text and the counters reset.
 */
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
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0f)
        {
            uiLabel.text = string.Format("{0:F2} FPS", accum / frames);
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }
    }
}
