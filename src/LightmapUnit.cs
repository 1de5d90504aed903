/*
 * Component with no members; attaching it adds no behaviour.
 */
using jalriNor.Unity.Lightmap;
using UnityEngine;

public class LightmapUnit : MonoBehaviour {
}
