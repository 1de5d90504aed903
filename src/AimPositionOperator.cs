/*
 * When woken with a next position ID, glides the player from the current aim position to the next
 * one over duration seconds, then hands control back. Player input stays off for the whole move.
 * The position and the short-way rotation are both interpolated linearly. The new aim position is
 * committed to PlayerAimPositionManager only at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;

public class AimPositionOperator : AbsSpawnStaticItem
{
	[SpawnInfo.MoreAttribute]
	public string nextPositionId;
	[SpawnInfo.MoreAttribute]
	public float duration = 3;

	public override void WakeUp()
	{
		Debug.Log("WakeUp:" + spawnInfo.ID);
		base.WakeUp();
		// Without a next position ID, waking does nothing beyond the base wake-up.
		if (!string.IsNullOrEmpty(nextPositionId))
		{
			StartCoroutine(ChangeAimPositionC());
		}
	}

	private System.Collections.IEnumerator ChangeAimPositionC()
	{
		Debug.Log(spawnInfo.ID);
		var playerController = GameManager.Instance.playerController;
		// Disabled here and re-enabled only after the move ends, so the player cannot steer
		// mid-glide.
		playerController.enabled = false;
		
		var currentAimPosition = SingletonScript<PlayerAimPositionManager>.Instance.GetCurrentAimPosition();
		// With no current aim position, the target is made current first, so the glide starts and
		// ends at the same point.
		if (currentAimPosition == null)
		{
			SingletonScript<PlayerAimPositionManager>.Instance.ChangeAimPosition(nextPositionId);
		}
		currentAimPosition = SingletonScript<PlayerAimPositionManager>.Instance.GetCurrentAimPosition();
		var nextAimPosition = SingletonScript<PlayerAimPositionManager>.Instance.GetAimPosition(nextPositionId);

		var currentTime = 0f;
		// Reparents the player before waiting a frame; the start and end poses are sampled only
		// after that frame.
		playerController._transform.parent = nextAimPosition.transform;
		yield return null;
		var lastPosition = currentAimPosition.transform.position;
		var nextPosition = nextAimPosition.transform.position;

		var lastEuler = playerController._transform.eulerAngles;
		var nextEuler = (nextAimPosition.transform.rotation * Quaternion.Euler(nextAimPosition.defaultLocalEulers)).eulerAngles;

		// Shifting the target angle by 360 keeps each axis difference within 180 degrees, so the
		// lerp turns the short way. For example, last y 350 and next y 10 differ by 340, so next
		// becomes 370 and the turn is 20 degrees, not 340.
		if (lastEuler.x - nextEuler.x > 180)
		{
			nextEuler.x += 360;
		}
		else if (lastEuler.x - nextEuler.x < -180)
		{
			nextEuler.x -= 360;
		}
		
		if (lastEuler.y - nextEuler.y > 180)
		{
			nextEuler.y += 360;
		}
		else if (lastEuler.y - nextEuler.y < -180)
		{
			nextEuler.y -= 360;
		}
		
		if (lastEuler.z - nextEuler.z > 180)
		{
			nextEuler.z += 360;
		}
		else if (lastEuler.z - nextEuler.z < -180)
		{
			nextEuler.z -= 360;
		}
			
		// t goes from 0 toward 1; the loop ends once currentTime passes duration, so the last
		// frame may stop just short of t = 1.
		while (currentTime <= duration)
		{
			var t = currentTime / duration;
			playerController._transform.position = Vector3.Lerp(lastPosition, nextPosition, t);
			playerController._transform.eulerAngles = Vector3.Lerp(lastEuler, nextEuler, t);
			currentTime += Time.deltaTime;
			yield return null;
		}
		// The aim position switch happens only after the motion, then the controller refreshes its
		// aim before input returns.
		SingletonScript<PlayerAimPositionManager>.Instance.ChangeAimPosition(nextPositionId);
		playerController.UpdateAimPosition();
		playerController.enabled = true;
		yield return null;
	}
}
