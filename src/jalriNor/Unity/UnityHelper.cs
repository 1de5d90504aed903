/*
 * Vectors as text without commas ("x y z", invariant culture), so that lists of them can be
 * joined with ','; and layer helpers.
 */
using System.Globalization;
using UnityEngine;

namespace jalriNor.Unity
{
    public static class UnityHelper
    {
        private static string Str(float f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }

        private static float[] Floats(string str, int count)
        {
            string[] parts = str.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            float[] values = new float[count];
            for (int i = 0; i < count && i < parts.Length; i++)
            {
                values[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            }
            return values;
        }

        public static string Vector2ToStr(Vector2 v)
        {
            return Str(v.x) + " " + Str(v.y);
        }

        public static string Vector3ToStr(Vector3 v)
        {
            return Str(v.x) + " " + Str(v.y) + " " + Str(v.z);
        }

        public static Vector2 StrToVector2(string str)
        {
            float[] f = Floats(str, 2);
            return new Vector2(f[0], f[1]);
        }

        public static Vector3 StrToVector3(this string str)
        {
            float[] f = Floats(str, 3);
            return new Vector3(f[0], f[1], f[2]);
        }
    
        /// <summary>
        /// A mask of every layer but the named ones.
        /// </summary>
        public static int IgnoreLayers(params string[] layerNames)
        {
            int mask = ~0;
            foreach (string layerName in layerNames)
            {
                int layer = LayerMask.NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask &= ~(1 << layer);
                }
            }
            return mask;
        }

        /// <summary>
        /// Puts a transform and everything under it on the layer.
        /// </summary>
        public static void SetLayer(Transform transform, int layer)
        {
            transform.gameObject.layer = layer;
            foreach (Transform child in transform)
            {
                SetLayer(child, layer);
            }
        }
    }
}
