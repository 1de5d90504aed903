/*
 * Each physics step runs the base Update, then zeroes the Z Euler angle so the object never rolls.
 */
using UnityEngine;
using jalriNor.Excel;

public class KeepRotationItem : AbsSpawnItem
{
	public override void Awake()
	{
		base.Awake();
	}

	public void FixedUpdate()
	{
		base.Update();

		var euler = _transform.eulerAngles;
		euler.z = 0;
		_transform.eulerAngles = euler;
	}
}
