/*
 * Slow-motion skill with a cooldown. Use drains the bar over 3 s plus the VIP bonus, narrows the
 * near camera's field of view by 20% (60 becomes 48), calls UseBullet(true), sets timeScale to 0.1
 * and plays a breath sound. A delayed callback puts all of this back, refills the bar over 5 s and
 * re-enables the skill 5 s after that; canUse blocks any reuse until then.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Unity;

public class HoldBreathSkill : AbsSkill
{
	private bool canUse = true;

	public static bool sInfinite = false;

	public override void Use(AbsItem user)
	{
		if (!this.canUse)
		{
			return;
		}
		this.canUse = false;
		float duration = 3f + GameData.Instance.GetCurrentVipInfo().slowmotion_extra;
		TweenProgress slowMotionBar = ((PlayingState)SingletonScript<NGUIManager>.Instance.GetState("PlayingState")).GetCompHolder("play_01panel").GetComponent<TweenProgress>("play_01_slowmotion01p");
		slowMotionBar.from = 1f;
		slowMotionBar.to = 0f;
		slowMotionBar.duration = duration;
		slowMotionBar.ResetToBeginning();
		slowMotionBar.enabled = true;
		InputPlayerController controller = (InputPlayerController)user;
		controller.UseBullet(true);
		float fieldOfView = controller.zoomInNearCamera.fieldOfView;
		controller.zoomInNearCamera.fieldOfView = Mathf.Max(0f, fieldOfView * 0.8f);
		UnityEngine.Time.timeScale = 0.1f;
		SingletonScript<SoundManager>.Instance.PlayEffect("breath", false);
		// The delay is duration multiplied by the 0.1 time scale just set, so a 3 s duration gives
		// 0.3. When sInfinite is set the delay is 99999 instead.
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			controller.UseBullet(false);
			controller.zoomInNearCamera.fieldOfView = fieldOfView;
			UnityEngine.Time.timeScale = 1f;
			slowMotionBar.from = 0f;
			slowMotionBar.to = 1f;
			slowMotionBar.duration = 5f;
			slowMotionBar.ResetToBeginning();
			slowMotionBar.enabled = true;
			SingletonScript<SoundManager>.Instance.StopEffect("breath");
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				this.canUse = true;
			}, 5f, false);
		}, (!HoldBreathSkill.sInfinite) ? (duration * UnityEngine.Time.timeScale) : 99999f, false);
	}
}
