/*
 * Development drawing helpers: a ray in the scene view through Unity's Debug.
 */
using UnityEngine;

public static class Dev
{
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
		Debug.DrawRay(start, dir, color);
	}
}
