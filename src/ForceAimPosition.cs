/*
 * In Awake it makes itself the current aim position by spawn ID, and in Start it has the player
 * controller update its aim.
 */
using static jalriNor.Excel.SpawnInfo;
using jalriNor.Legion;
using jalriNor.Unity;

public class ForceAimPosition : PlayerAimPosition
{
	public override void Awake()
	{
		base.Awake();
		SingletonScript<PlayerAimPositionManager>.Instance.ChangeAimPosition(this.spawnInfo.ID);
	}

	private void Start()
	{
		GameManager.Instance.playerController.UpdateAimPosition();
	}
}
