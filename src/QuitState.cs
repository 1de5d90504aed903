/*
 * The quit dialog over the main menu: the platform's exit ads are shown while it is open. Yes
 * quits the application, no goes back.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;

public class QuitState : AbsSniperDialogState
{
	public override void Init()
	{
		AddCompHolder(new NGUICompHolder("quitpanel", new Vector2(0.5f, 0.5f), Vector2.one));
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "quit_yes":
				Application.Quit();
				break;
			case "quit_no":
				DoodleLegion.Instance.UILast();
				break;
		}
	}

	public override IUIState LastState
	{
		get { return NGUIManager.Instance.GetState(typeof(MainState).Name); }
		set { base.LastState = value; }
	}

	public override void OnShowAds()
	{
		DoodlePlatform.ShowExitAds();
	}

	public override void OnHideAds()
	{
		DoodlePlatform.HideExitAds();
	}

	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		OnHideAds();
		return base.PushOut(state, messages);
	}

	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		OnHideAds();
		return base.PopOut(state, messages);
	}
}
