/*
 * Holds the fields operators share: a target spawn item found by ID, a start delay and a run
 * duration.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Unity;

public class AbsOperator : AbsSpawnItem
{
	[SpawnInfo.MoreAttribute]
	public string targetId;
	[SpawnInfo.MoreAttribute]
	public float delay;

	public AbsSpawnItem targetItem;
	[SpawnInfo.MoreAttribute]
	public float duration = 3;
}
