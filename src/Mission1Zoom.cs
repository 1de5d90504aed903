/*
 * Mission 1 zoom step, chained to Mission1Aim: the real zoom control and the skill panel are
 * hidden so that only the cloned slider can be used. Update polls that slider, and on the first
 * pull past 0.1 it sets the real zoom, switches the player to Aim and ends the step a second
 * later.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;

public class Mission1Zoom : Mission1 {

	UISlider slider;

	bool handle;


	public override void OnStart() {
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

	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		Handler.Instance.RemoveUpdateAction(Update);
		// Restores the real zoom control hidden in OnStart.
		GetState<PlayingState>().GetCompHolder("play_01panel").GetChild("playing_zoom").SetActiveRecursively(true);
	}

	void Update() {
		// Set again every frame while this step runs.
		NGUIManager.Instance.lockBack = true;
		// handle makes this branch run once; without it a delayed EndTutorial would be queued
		// every frame during the 1 s wait.
		if (slider.value > 0.1f && !handle) {
			handle = true;
			PlayerZoom.Instance.slider.value = 0.5f;
			PlayerZoom.Instance.slider.ForceUpdate();


			GameManager.Instance.playerController.ChangeState(PlayerState.Aim);

			Handler.Instance.HandleDelay(() => {
				EndTutorial();
			}, 1f);
		}
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
			case "playing_zoomthumb":
				break;
		}
	}

	public override jalriNor.Tutorials.ITutorial NextTutorial {
		get {
			return SniperTutorialManager.Instance.GetOrNew<Mission1Aim>();
		}
		set {
			base.NextTutorial = value;
		}
	}
}
