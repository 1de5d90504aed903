/*
 * A block of the scene map that finds named positions among its publicPositions transforms.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneMapBlock : MonoBehaviour {

	public Transform publicPositionParent;

	[HideInInspector] public List<Transform> publicPositions;



	public Vector3 GetPosition(string publicPositionName) {
		// Linear search in which the first transform with that exact name wins.
		for (int i = 0, max = publicPositions.Count; i < max; i++) {
			Transform trans = publicPositions[i];
			if (trans.name.Equals(publicPositionName)) {
				return trans.position;
			}
		}
		// Below -1000: SceneMapDistrict reads that as "not in this block".
		return new Vector3(0, -10000, 0);
	}
}
