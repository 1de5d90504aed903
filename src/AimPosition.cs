/*
 * Spawnable static aim point whose fields hold the x and y rotation limits and a default local
 * rotation.
 */
using UnityEngine;
using static jalriNor.Excel.SpawnInfo;
using jalriNor.Sniper.Messages;

public class AimPosition : AbsSpawnStaticItem
{
	[More]
	public Vector2 xRotationLimit = new Vector2(-30f, 30f);

	[More]
	public Vector2 yRotationLimit = new Vector2(-60f, 60f);

	[More]
	public Vector3 defaultLocalEulers = Vector3.zero;
}
