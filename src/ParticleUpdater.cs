using UnityEngine;

/// <summary>
/// Advances child particle systems by hand on the real clock while the time scale is below 0.1. It
/// steps only after at least 0.03 s have passed, scaled by scale: 0.04 s becomes 0.06 s.
/// </summary>
public class ParticleUpdater : MonoBehaviour {
	public ParticleSystem[] particleSystems;

	private float lastTime;
	private float time;

	public float scale = 1.5f;

	private void Start() {
		lastTime = Time.realtimeSinceStartup;
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
	
	private void Update() {
		var deltaTime = Time.realtimeSinceStartup - lastTime;
		if (Time.timeScale < 0.1f && deltaTime > 0.03f) {
			time += deltaTime;
			for (int i = 0; i < particleSystems.Length; i++) {
				var particleSystem = particleSystems[i];
				particleSystem.Simulate(deltaTime * scale, false, false);
			}
			lastTime = Time.realtimeSinceStartup;
		} else if (Time.timeScale >= 0.1f) {
			lastTime = Time.realtimeSinceStartup;
		}
	}
}
