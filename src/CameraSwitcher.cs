/*
 * Turns camera GameObjects on or off by name; Switch activates the match and deactivates the rest,
 * leaving cameras listed in ignoreCameras untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraSwitcher : MonoBehaviour {
    public GameObject[] cameras;
    public List<Camera> ignoreCameras;

    public void Switch(string cameraName) {
        foreach (GameObject go in cameras) {
            if (!ignoreCameras.Contains(go.camera)) {
                if (go.name.Equals(cameraName)) {
                    Active(go.camera, true);
                } else {
                    Active(go.camera, false);
                }
            }
        }
    }

    /// <summary>
    /// Unlike Switch, this ignores ignoreCameras and affects every camera whose name matches.
    /// </summary>
    public void Active(string cameraName, bool active) {
        foreach (GameObject go in cameras) {
            if (go.name.Equals(cameraName)) {
                Active(go.camera, active);
            }
        }
    }

    public void Active(Camera camera, bool active) {
        camera.gameObject.active = active;
    }
}
