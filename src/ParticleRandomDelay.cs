using System;
using UnityEngine;

/// <summary>
/// Staggers child particle systems: one random base delay between 0.1 and 0.4 s, plus 0.5 s for
/// each later index.
/// </summary>
public class ParticleRandomDelay : MonoBehaviour {
	private float min = 0.1f;
	private float max = 0.4f;
	
	private void Awake() {
		var pss = GetComponentsInChildren<ParticleSystem>();
		var randomDelay = UnityEngine.Random.Range(min, max);
		for (int i = 0; i < pss.Length; i++) {
			pss[i].startDelay = randomDelay + i * 0.5f;
		}
	}
}
