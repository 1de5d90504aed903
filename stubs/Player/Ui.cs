// Stand-in for the Unity player's touch screen and display: NGUI clicks, presses, drags and hovers by object name or path through NGUI's
// camera stand-in, pinches through the gesture stand-in, and a text picture of the active UI and of the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngineInternal;

namespace Player
{
    static class Ui
    {
        static GameObject Target(string name)
        {
            var go = UICamera.Find(name);
            if (go == null) throw new ArgumentException("nothing to touch named " + name);
            return go;
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static string Rest(string[] parts, int from, int lessAtEnd)
        {
            return string.Join(" ", parts, from, parts.Length - from - lessAtEnd);
        }

        public static string Execute(string[] parts, Action touch)
        {
            try
            {
                switch (parts[0])
                {
                    // A finger's press or drag spans several frames on a device. Here press,
                    // release, drag and hover each send all their messages within a single frame.
                    // Only click lets frames run between press and release: about a tenth of a
                    // second, through touch.
                    case "click": UICamera.Click(Target(Rest(parts, 1, 0)), touch); break;
                    case "press": UICamera.Press(Target(Rest(parts, 1, 0)), true); break;
                    case "release": UICamera.Press(Target(Rest(parts, 1, 0)), false); break;
                    case "drag":
                        UICamera.Drag(Target(Rest(parts, 1, 2)), new Vector2(F(parts[parts.Length - 2]), F(parts[parts.Length - 1])));
                        break;
                    case "hover": UICamera.Hover(Target(Rest(parts, 1, 1)), bool.Parse(parts[parts.Length - 1])); break;
                    case "pinch": FingerGestures.Pinch(F(parts[1])); break;
                    default: return "unknown command: " + parts[0] + "\n";
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                return e.Message + "\n";
            }
            return "";
        }

        /// <summary>Every active object under the UI root, with its label text, sprite and whether it takes clicks.</summary>
        public static void Describe(StringBuilder sb)
        {
            foreach (var root in World.Roots)
                if (root.name == "UI Root" && root.activeInHierarchy) Describe(sb, root.transform, 0);
        }

        /// <summary>Every object outside the UI root, as the cameras would show it: its scripts, place, mesh,
        /// materials and lightmap, camera, particles and widget layout; an inactive one by its name alone.</summary>
        public static void DescribeScene(StringBuilder sb)
        {
            foreach (var root in World.Roots)
                if (root.name != "UI Root") Describe(sb, root.transform, 0, true);
        }

        static string V(params float[] values)
        {
            return string.Join(",", Array.ConvertAll(values, v => v.ToString("0.###", CultureInfo.InvariantCulture)));
        }

        /// <summary>A script's type and, for the game's own scripts, the objects its fields hold.</summary>
        static void DescribeScript(StringBuilder sb, Component c)
        {
            sb.Append(' ').Append(c.GetType().Name);
            if (c.GetType().Assembly != typeof(NGUIManager).Assembly) return;
            var wired = new StringBuilder();
            foreach (var f in Cloner.SerializedFields(c.GetType()))
            {
                var value = f.GetValue(c);
                var objects = value is System.Collections.IList ? (System.Collections.IList)value : new[] { value };
                var names = new List<string>();
                foreach (var o in objects)
                    if (o is GameObject || o is Component) names.Add((UnityEngine.Object)o ? ((UnityEngine.Object)o).name : "null");
                if (names.Count > 0) wired.Append(wired.Length == 0 ? "" : " ").Append(f.Name).Append('=').Append(string.Join("|", names));
            }
            if (wired.Length > 0) sb.Append('{').Append(wired).Append('}');
        }

        static void DescribeSceneObject(StringBuilder sb, GameObject go)
        {
            var t = go.transform;
            var scripts = Array.FindAll(go.GetComponents(typeof(Component)), c => !(c is Transform));
            if (scripts.Length > 0) sb.Append(':');
            foreach (var c in scripts) DescribeScript(sb, c);
            if (t.localPosition != Vector3.zero) sb.Append(" at ").Append(V(t.localPosition.x, t.localPosition.y, t.localPosition.z));
            var e = t.localEulerAngles;
            if (e != Vector3.zero) sb.Append(" turned ").Append(V(e.x, e.y, e.z));
            var filter = go.GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
                sb.Append(" mesh ").Append(filter.sharedMesh.vertices.Length).Append(" vertices ").Append(filter.sharedMesh.triangles.Length / 3).Append(" triangles");
            var renderer = go.GetComponent<Renderer>();
            if (renderer != null)
            {
                sb.Append(renderer.enabled ? " shows" : " hidden");
                foreach (var m in renderer.sharedMaterials)
                {
                    if (m == null) { sb.Append(" [no material]"); continue; }
                    var tex = m.mainTexture;
                    sb.Append(" [").Append(m.name).Append(tex == null ? "" : " " + tex.width + "x" + tex.height);
                    if (!m.mainTextureScale.Equals(Vector2.one)) sb.Append(" scale ").Append(V(m.mainTextureScale.x, m.mainTextureScale.y));
                    if (!m.mainTextureOffset.Equals(Vector2.zero)) sb.Append(" offset ").Append(V(m.mainTextureOffset.x, m.mainTextureOffset.y));
                    sb.Append(']');
                }
                if (renderer.lightmapIndex != 255)
                {
                    var o = renderer.lightmapTilingOffset;
                    sb.Append(" lightmap ").Append(renderer.lightmapIndex).Append(" at ").Append(V(o.x, o.y, o.z, o.w));
                }
            }
            var camera = go.GetComponent<Camera>();
            if (camera != null && camera.enabled) sb.Append(camera.orthographic ? " ortho size " + V(camera.orthographicSize) : " fov " + V(camera.fieldOfView));
            var particles = go.GetComponent<ParticleSystem>();
            if (particles != null) sb.Append(" particles delay ").Append(V(particles.startDelay)).Append(" at ").Append(V(particles.time)).Append('s');
            var widget = go.GetComponent<UIWidget>();
            if (widget != null && widget.alpha != 1f) sb.Append(" alpha ").Append(V(widget.alpha));
            var sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.fillAmount != 1f) sb.Append(" filled ").Append(V(sprite.fillAmount));
            var anchor = go.GetComponent<UIAnchor>();
            if (anchor != null) sb.Append(" anchored ").Append(V(anchor.relativeOffset.x, anchor.relativeOffset.y));
            var stretch = go.GetComponent<UIStretch>();
            if (stretch != null) sb.Append(" stretched ").Append(V(stretch.relativeSize.x, stretch.relativeSize.y));
        }

        static void Describe(StringBuilder sb, Transform t, int depth, bool scene = false)
        {
            var go = t.gameObject;
            if (scene && !go.activeInHierarchy) sb.Append(' ', depth * 2).Append(go.name).Append(" (inactive)\n");
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) sb.Append(" \"").Append(label.text).Append('"');
            var sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled) sb.Append(" [").Append(sprite.spriteName).Append(']');
            if (UICamera.TakesTouch(go)) sb.Append(" (click)");
            if (scene) DescribeSceneObject(sb, go);
            sb.Append('\n');
            foreach (Transform child in t) Describe(sb, child, depth + 1, scene);
        }
    }
}
