/*
 * Singleton registry of MissionPoint children, gathered in Awake, with lookups by tag, by nearest
 * distance and at random.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

public class MissionTerrain : SingletonScript<MissionTerrain> {

	public List<MissionPoint> missionPoints;
	public int xCount = 10;
	public int yCount = 10;
	public float xSpacing = 1;
	public float ySpacing = 1;

	public override void Awake() {
		base.Awake();
		missionPoints = new List<MissionPoint>(GetComponentsInChildren<MissionPoint>());
	}

	public void Add(MissionPoint mp) {
		// Duplicates are skipped; the list is null only before Awake.
		if (missionPoints != null && !missionPoints.Contains(mp)) {
			missionPoints.Add(mp);
			mp.missionTerrain = this;
		}
	}

	public void Remove(MissionPoint mp) {
		if (missionPoints != null) {
			missionPoints.Remove(mp);
		}
	}

	public MissionPoint FindMissionPoint(string tag) {
		for (int i = 0, max = missionPoints.Count; i < max; i++) {
			MissionPoint mp = missionPoints[i];
			if (mp != null && mp.tag.Equals(tag)) {
				return mp;
			}
		}
		return null;
	}

	public MissionPoint FindNearest(GameObject go) {
		Vector3 position = go.transform.position;
		float distance = 1000;
		MissionPoint result = null;
		missionPoints.ForEach(mp => {
			if (mp != null) {
				float d = Vector3.Distance(mp.gameObject.transform.position, position);
				// Strict < keeps the first of equal distances; only points under 1000 units count,
				// and go itself is skipped, so null means no point qualified.
				if (d < distance && go != mp.gameObject) {
					result = mp;
					distance = d;
				}
			}
		});
		return result;
	}

	public MissionPoint RandomMissionPoint() {
		// Needs at least one point: Range(0, 0) returns 0, and indexing an empty list then throws.
		return missionPoints[Random.Range(0, missionPoints.Count)];
	}
}
