// The console player's touch screen: NGUI clicks, presses, drags and hovers by object name or path through NGUI's
// camera stand-in, pinches through the gesture stand-in, and a text picture of the active UI.
using System;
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

        public static string Execute(string[] parts)
        {
            try
            {
                switch (parts[0])
                {
                    case "click": UICamera.Click(Target(Rest(parts, 1, 0))); break;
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

        static void Describe(StringBuilder sb, Transform t, int depth)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name);
            var label = go.GetComponent<UILabel>();
            if (label != null && label.enabled) sb.Append(" \"").Append(label.text).Append('"');
            var sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.enabled) sb.Append(" [").Append(sprite.spriteName).Append(']');
            if (UICamera.TakesTouch(go)) sb.Append(" (click)");
            sb.Append('\n');
            foreach (Transform child in t) Describe(sb, child, depth + 1);
        }
    }
}
