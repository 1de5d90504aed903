using UnityEngine;
using jalriNor.Sniper.Core;

/// <summary>
/// What the player's aim ray hits: the item (null for plain scenery) and the hit itself.
/// </summary>
public class ShotInfo
{
	public AbsItem target;

	public RaycastHit raycastHit;
}
