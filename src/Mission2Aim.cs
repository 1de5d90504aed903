/*
 * Runs the aiming step of the tutorial chain. It copies the rotate-view control and forwards drags
 * on that copy to the playing state so the view turns. Each frame it keeps a target marker above a
 * spawned enemy. When the player's shot hits an AbsManController, it freezes time and ends, and
 * the chain moves on to Mission2Hold.
 */
using UnityEngine;
using jalriNor.Unity;

public class Mission2Aim : Mission2
{
	private PlayingState playingState;
	private UIAnchor targetAnchor;
	private Transform targetTrans;
	private InputPlayerController player;

	public override void OnStart()
	{
		base.OnStart();

		playingState = GetState<PlayingState>();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.ShowDrag();
		SniperTutorialManager.Instance.ShowText("Move to aim on target");
		Copy(playingState.GetCompHolder("play_01panel").GetChild("playing_rotateview"));
		// The drag and update handlers added here are removed in OnEnd.
		UIEventListener.Get(copyGo).onDrag += OnDrag;
		Handler.Instance.AddUpdateAction(Update);
		SniperTutorialManager.Instance.target.enabled = true;
		targetAnchor = SniperTutorialManager.Instance.target.GetComponent<UIAnchor>();
		targetTrans = SingletonScript<SpawnManager>.Instance.GetSpawnItem("MissionInfo_02_SpawnInfo_002").transform;
		player = GameManager.Instance.playerController;
	}

	public override void OnEnd()
	{
		UIEventListener.Get(copyGo).onDrag -= OnDrag;
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
	}

	private void Update()
	{
		ShotInfo shotInfo = GameManager.Instance.playerController.shotInfo;

		if (shotInfo != null)
		{
			if (shotInfo.target is AbsManController)
			{
				// Time is frozen at the moment of the hit. Mission2Fire sets the time scale back
				// to 1 when its fire button is clicked.
				Time.timeScale = 0;
				EndTutorial();
			}
		}

		if (targetTrans != null && targetAnchor != null)
		{
			// The marker sits 3 units above the target. Dividing by the screen size turns pixels
			// into a 0 to 1 fraction, for example x = 540 on a 1080-wide screen gives 0.5.
			Vector2 viewportPoint = player.realCamera.WorldToScreenPoint(targetTrans.transform.position + new Vector3(0, 3f, 0));
			viewportPoint.x /= Screen.width;
			viewportPoint.y /= Screen.height;
			targetAnchor.relativeOffset = viewportPoint;
		}
	}

	public override void OnClick(GameObject go, object obj)
	{
	}

	public void OnDrag(GameObject go, Vector2 delta)
	{
		// Only drags from the copied rotate view turn the camera.
		switch (go.name)
		{
			case "playing_rotateview":

				playingState.Drag(delta);
				
				break;
		}
	}

	public override jalriNor.Tutorials.ITutorial NextTutorial
	{
		get
		{
			return SniperTutorialManager.Instance.GetOrNew<Mission2Hold>();
		}
		set
		{
			base.NextTutorial = value;
		}
	}
}
