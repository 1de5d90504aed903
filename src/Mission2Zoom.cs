/*
 * First step of the Mission2 chain, teaching zoom. It copies the zoom slider, hides the real
 * slider and the skill panel, and moves the real thumb's anchor to 0.6. Update polls the copy.
 * Once the copy is pulled past 0.1, it sets the real zoom slider to 0.5, switches the player to
 * Aim and ends the tutorial. Mission2Aim runs next.
 */
using UnityEngine;
using jalriNor.Async;
using jalriNor.Unity;

public class Mission2Zoom : Mission2
{
	private UISlider slider;
	private bool handle;

	public override void OnStart()
	{
		base.OnStart();

		PlayingState playingState = GetState<PlayingState>();
		SniperTutorialManager.Instance.Show();
		SniperTutorialManager.Instance.ShowZoom();
		SniperTutorialManager.Instance.ShowText("Pull to Zoom In");
		Copy(playingState.GetCompHolder("play_01panel").GetChild("playing_zoom"));
		playingState.GetCompHolder("play_01panel").GetChild("play_01_panelskill01").SetActiveRecursively(false);
		playingState.GetCompHolder("play_01panel").GetComponent<UIAnchor>("playing_zoom/playing_zoomthumb").relativeOffset.y = 0.6f;
		playingState.GetCompHolder("play_01panel").GetChild("playing_zoom").SetActiveRecursively(false);
		slider = copyGo.GetComponent<UISlider>();
		Handler.Instance.AddUpdateAction(Update);
	}

	public override void OnEnd()
	{
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
		// The real zoom control was hidden in OnStart and is shown again here.
		GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("playing_zoom").SetActiveRecursively(true);
	}

	private void Update()
	{
		// lockBack is set on every frame while this step is active.
		SingletonScript<NGUIManager>.Instance.lockBack = true;

		// The handle flag lets the zoom and state change run only once, even if Update fires again
		// before it is removed.
		if (slider.value > 0.1f && !handle)
		{
			handle = true;
			SingletonScript<PlayerZoom>.Instance.slider.value = 0.5f;
			// ForceUpdate pushes the new 0.5 value to the slider right away.
			SingletonScript<PlayerZoom>.Instance.slider.ForceUpdate();
			GameManager.Instance.playerController.ChangeState(PlayerState.Aim);
			EndTutorial();
		}
	}

	public override void OnClick(GameObject go, object obj)
	{
		switch (go.name)
		{
			case "playing_zoomthumb":

				break;
		}
	}

	public override jalriNor.Tutorials.ITutorial NextTutorial
	{
		get
		{
			return SniperTutorialManager.Instance.GetOrNew<Mission2Aim>();
		}
		set
		{
			base.NextTutorial = value;
		}
	}
}
