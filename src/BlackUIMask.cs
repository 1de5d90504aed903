/*
 * Controls a full-screen black fade overlay, black bars at the top and bottom, and a fake loading
 * bar. Play starts the PlayC coroutine. PlayC turns on the mask sprite and its collider, restarts
 * the alpha tween from the beginning, waits the tween's full duration, and then turns all three
 * off. The fake loading bar is hidden on Awake. When shown, its starting progress depends on the
 * scene being loaded.
 */
using jalriNor.Async;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Unity;
using System.Collections;
using UnityEngine;
public class BlackUIMask : SingletonScript<BlackUIMask>
{
	public UISprite us;
	public TweenAlpha ta;
	public BoxCollider bc;

	public UISprite blackTop;
	public UISprite blackBottom;
	public TweenAlpha blackTopTween;
	public TweenAlpha blackBottomTween;

	public GameObject fakeLoadingGo;

	public UISprite loadingUs;
	public UIAnchor loadingAnchor;

	public override void Awake()
	{
		base.Awake();
		HideFakeLoading();
	}

	public float GetBlackInTime()
	{
		return ta.duration / 2f;
	}

	public void Play()
	{
		Handler.Instance.StartCoroutineCustom(PlayC());
	}

	public void ShowBlackTopBottom()
	{
		blackTopTween.ResetToBeginning();
		blackTopTween.enabled = true;
		blackBottomTween.ResetToBeginning();
		blackBottomTween.enabled = true;
		blackTop.enabled = true;
		blackBottom.enabled = true;
	}

	public void HideBlackTopBottom()
	{
		blackTop.enabled = false;
		blackBottom.enabled = false;
	}

	public void ShowFakeLoading()
	{
		fakeLoadingGo.SetActiveRecursively(true);

		// Only the "Playing" target uses the stored playing progress. Any other target fills the
		// bar completely.
		switch (DoodleLegion.Instance.SceneGetTarget())
		{
			case "Playing":

				UpdateFakeLoading(NGUIManager.sPlayingProgress);
				break;

			default:

				UpdateFakeLoading(1f);
				break;
		}
	}

	public void HideFakeLoading()
	{
		fakeLoadingGo.SetActiveRecursively(false);
	}

	/// <summary>
	/// With max set, the fill and the anchor offset can only grow. For example, a fill of 0.6 and a
	/// progress of 0.4 leave the fill at 0.6. Each of the two values is compared on its own.
	/// </summary>
	public void UpdateFakeLoading(float progress, bool max = false)
	{
		if (max)
		{
			loadingUs.fillAmount = Mathf.Max(loadingUs.fillAmount, progress);
			loadingAnchor.relativeOffset.x = Mathf.Max(loadingAnchor.relativeOffset.x, progress);
		}
		else
		{
			loadingUs.fillAmount = progress;
			loadingAnchor.relativeOffset.x = progress;
		}
	}

	public IEnumerator PlayC()
	{
		us.enabled = true;
		bc.enabled = true;
		ta.ResetToBeginning();
		ta.enabled = true;
		yield return new WaitForRealSeconds(ta.duration);
		us.enabled = false;
		bc.enabled = false;
		ta.enabled = false;
	}	
}
