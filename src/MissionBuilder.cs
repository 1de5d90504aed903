/*
 * Scene singleton holding mission setup references; its isEditor flag changes weapon selection in
 * InputPlayerController.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

public class MissionBuilder : SingletonScript<MissionBuilder>
{
	public bool isEditor;

	public PlayerAimPosition playerAimPosition;

	public SceneMapDistrict sceneMapDictrict;

	public SpawnManager spawnManager;
	
	private void Start()
	{
	}
}
