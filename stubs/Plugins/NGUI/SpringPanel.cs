// Stands in for NGUI's SpringPanel: springs its transform's local position to a target, then disables itself.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    void Update()
    {
        float delta = Mathf.Min(RealTime.deltaTime, 1f);
        int ms = Mathf.RoundToInt(delta * 1000f);
        float amount = 1f - Mathf.Pow(0.99f, ms);
        Vector3 after = Vector3.Lerp(transform.localPosition, target, amount);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }
}
