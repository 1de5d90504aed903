/*
 * Each LateUpdate moves and turns this item toward targetTrans. A speed above 900 snaps it
 * straight there; any lower speed eases it there. Any Euler axis given a value below 999 is then
 * pinned to that value.
 */
using UnityEngine;
using jalriNor.Excel;

public class FollowerItem : AbsSpawnItem
{
	public Transform targetTrans;

	public float positionSpeed = 1;

	public float eulerSpeed = 1;
	
	/// <summary>
	/// The default 1000 leaves an axis free; any value below 999 fixes that axis.
	/// </summary>
	public float x = 1000f, y = 1000f, z = 1000f;

	private void LateUpdate()
	{
		if (positionSpeed > 900)
		{
			_transform.position = targetTrans.position;
		}
		else
		{
			// The lerp factor is smoothDeltaTime times speed; at speed 1 and 60 fps about a
			// sixtieth of the gap closes each frame. Lerp clamps the factor to 1.
			_transform.position = Vector3.Lerp(_transform.position, targetTrans.position, Time.smoothDeltaTime * positionSpeed);
		}

		if (eulerSpeed > 900)
		{
			_transform.rotation = targetTrans.rotation;
		}
		else
		{
			_transform.rotation = Quaternion.Lerp(_transform.rotation, targetTrans.rotation, Time.smoothDeltaTime * eulerSpeed);
		}

		var euler = _transform.eulerAngles;
		if (x < 999f)
		{
			euler.x = x;
		}
		if (y < 999f)
		{
			euler.y = y;
		}
		if (z < 999f)
		{
			euler.z = z;
		}
		_transform.eulerAngles = euler;
	}
}
