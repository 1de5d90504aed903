/*
 * Marks a point on a MissionTerrain; its tag field shadows Component.tag.
 */
using UnityEngine;

public class MissionPoint : MonoBehaviour {

	public MissionTerrain missionTerrain;
	public string tag;
}
