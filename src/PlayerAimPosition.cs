/*
 * An aim position that registers itself with PlayerAimPositionManager in Awake.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Unity;

public class PlayerAimPosition : AimPosition
{

	public override void Awake()
	{
		base.Awake();
		SingletonScript<PlayerAimPositionManager>.Instance.Register(this);
	}
}
