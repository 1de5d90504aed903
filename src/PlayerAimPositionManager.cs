/*
 * Singleton registry of player aim positions, filled by their Awake calls, with a current position
 * that InputPlayerController.UpdateAimPosition reads.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity;

public class PlayerAimPositionManager : SingletonScript<PlayerAimPositionManager> {

	private PlayerAimPosition currentAimPosition;

	private List<PlayerAimPosition> playerAimPositions = new List<PlayerAimPosition>();

	public void Register(PlayerAimPosition playerAimPosition)
	{
		playerAimPositions.Add(playerAimPosition);
	}

	public void ChangeAimPosition(string id)
	{
		// The last registered position whose spawn ID matches becomes current; with no match, the
		// current position is unchanged.
		for (int i = 0; i < playerAimPositions.Count; i++)
		{
			PlayerAimPosition playerAimPosition = playerAimPositions[i];
			if (playerAimPosition.spawnInfo.ID.Equals(id))
			{
				currentAimPosition = playerAimPosition;
			}
		}
	}

	public PlayerAimPosition GetCurrentAimPosition()
	{
		return currentAimPosition;
	}

	public PlayerAimPosition GetAimPosition(string id)
	{
		// Returns the first position matching by spawn ID, or null.
		for (int i = 0; i < playerAimPositions.Count; i++)
		{
			PlayerAimPosition playerAimPosition = playerAimPositions[i];
			if (playerAimPosition.spawnInfo.ID.Equals(id))
			{
				return playerAimPosition;
			}
		}
		return null;
	}
}
