/*
 * Forces iTween movement, then 0.3 seconds after waking starts the walk. It plays the sound, runs
 * the gun's walk routine, zeroes view and zoom, switches to the hand camera, sets the player to
 * Idle and hides the playing UI. On completion it stops the sound, runs the walk-done and idle
 * routines and shows the reset UI again.
 */
using UnityEngine;
using jalriNor.Unity;

public class WalkPathOperator : PathOperator
{
    public SoundOperator soundOperator;

	public override void WakeUp()
	{
		// Set before the base wake-up so that the delayed path move takes the iTween branch.
		useItween = true;
		base.WakeUp();

		SingletonScript<Handler>.Instance.HandleDelay(() =>
		{
			soundOperator.audioSource.Play();
			StartCoroutine(GameManager.Instance.playerController.gun.WalkC(GameManager.Instance.playerController));
			GameManager.Instance.playerController.viewLocalEuler = Vector2.zero;
			GameManager.Instance.playerController.handCamera.enabled = true;
			// Turns the hand camera on and the aim camera off to go with zoom 0.
			GameManager.Instance.playerController.handAimCamera.enabled = false;
			SingletonScript<PlayerZoom>.Instance.slider.value = 0;
			GameManager.Instance.playerController.zoom = 0;
			GameManager.Instance.playerController.ChangeState(PlayerState.Idle);

			var playingState = (PlayingState) SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name);
			// The playing UI stays hidden until OnComplete shows it again.
			playingState.go.SetActiveRecursively(false);
		}, 0.3f, false);
	}
	public override void OnComplete()
	{
		base.OnComplete();
		soundOperator.audioSource.Stop();
		soundOperator.ignoreOperator = true;
		// Both gun routines start in the same frame on this object.
		StartCoroutine(GameManager.Instance.playerController.gun.WalkDoneC(GameManager.Instance.playerController));
		StartCoroutine(GameManager.Instance.playerController.gun.IdleC(GameManager.Instance.playerController));
		var playingState = (PlayingState) SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name);
		playingState.go.SetActiveRecursively(true);
		// Resets the playing UI after making it visible again.
		playingState.Reset();
	}
}
