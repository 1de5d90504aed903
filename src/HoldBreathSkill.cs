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
		float num = 3f + GameData.Instance.GetCurrentVipInfo().slowmotion_extra;
		TweenProgress component = ((PlayingState)SingletonScript<NGUIManager>.Instance.GetState("PlayingState")).GetCompHolder("play_01panel").GetComponent<TweenProgress>("play_01_slowmotion01p");
		component.from = 1f;
		component.to = 0f;
		component.duration = num;
		component.ResetToBeginning();
		component.enabled = true;
		InputPlayerController controller = (InputPlayerController)user;
		controller.UseBullet(true);
		float num2 = controller.zoomInNearCamera.fieldOfView;
		controller.zoomInNearCamera.fieldOfView = Mathf.Max(0f, num2 * 0.8f);
		UnityEngine.Time.timeScale = 0.1f;
		SingletonScript<SoundManager>.Instance.PlayEffect("breath", false);
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			controller.UseBullet(false);
			controller.zoomInNearCamera.fieldOfView = num2;
			UnityEngine.Time.timeScale = 1f;
			component.from = 0f;
			component.to = 1f;
			component.duration = 5f;
			component.ResetToBeginning();
			component.enabled = true;
			SingletonScript<SoundManager>.Instance.StopEffect("breath");
			SingletonScript<Handler>.Instance.HandleDelay(delegate
			{
				this.canUse = true;
			}, 5f, false);
		}, (!HoldBreathSkill.sInfinite) ? (num * UnityEngine.Time.timeScale) : 99999f, false);
	}
}
