/*
 * Holds one shader name for each device quality level and does nothing with them itself.
 */
using UnityEngine;
using jalriNor.Unity;

public class ShaderLoader : MonoBehaviour
{
    public string nameHigh;
    public string nameMid;
    public string nameLow;
}
