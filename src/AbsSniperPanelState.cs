/*
 * A full screen of the game: its views (NGUICompHolder) under the screen, every button of a view
 * routed to the screen and to that view, a black fade on the way in, Reset with the messages the
 * screen was opened with, and its ads shown on the way in and hidden on the way out. A dialog
 * that opens over the screen leaves it visible, and the screen comes back from it without a fade;
 * a screen that is left back (UILast) is hidden, whichever kind the next one is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public abstract class AbsSniperPanelState : AbsNGUIState
{
	protected List<NGUICompHolder> compHolders;

	public void AddCompHolder(NGUICompHolder compHolder)
	{
		if (compHolders == null)
		{
			compHolders = new List<NGUICompHolder>();
		}
		compHolders.Add(compHolder);
		compHolder.go.transform.parent = go.transform;
		compHolder.go.transform.localPosition = Vector3.zero;
		compHolder.go.transform.localScale = Vector3.one;
		compHolder.Init();
		foreach (NGUIClick click in compHolder.go.GetComponentsInChildren<NGUIClick>(true))
		{
			click.onOriginClick += OnClick;
			click.onOriginClick += compHolder.OnClick;
			click.onDrag += OnDrag;
			click.onDrag += compHolder.OnDrag;
			click.onPress += OnPress;
			click.onHover += OnHover;
		}
	}

	public NGUICompHolder GetCompHolder(string prefabName)
	{
		return compHolders.Find(holder => holder.go.name == prefabName);
	}

	public virtual void OnClick(GameObject go)
	{
		SingletonScript<SoundManager>.Instance.PlayEffect("button");
	}

	public virtual void OnDrag(GameObject go, Vector2 delta)
	{
	}

	public virtual void OnPress(GameObject go, bool pressed)
	{
	}

	public virtual void OnHover(GameObject go, bool isOver)
	{
	}

	public virtual void Reset(params object[] messages)
	{
	}

	public virtual bool IsBlackIn()
	{
		return true;
	}

	public abstract void OnShowAds();

	public abstract void OnHideAds();

	private float BlackInTime(IUIState state)
	{
		AbsSniperPanelState panelState = state as AbsSniperPanelState;
		return panelState != null && panelState.IsBlackIn() ? SingletonScript<BlackUIMask>.Instance.GetBlackInTime() : 0f;
	}

	private IEnumerator In(bool blackIn, params object[] messages)
	{
		if (blackIn && IsBlackIn())
		{
			SingletonScript<BlackUIMask>.Instance.Play();
		}
		yield return new WaitForRealSeconds(blackIn ? BlackInTime(this) : 0f);
		Active(true);
		Reset(messages);
		OnShowAds();
	}

	private IEnumerator Out(IUIState nextState, bool keepVisible)
	{
		yield return new WaitForRealSeconds(BlackInTime(nextState));
		OnHideAds();
		if (!keepVisible)
		{
			Active(false);
		}
	}

	public override IEnumerator PushIn(IUIState state, params object[] messages)
	{
		return In(true, messages);
	}

	public override IEnumerator PopIn(IUIState state, params object[] messages)
	{
		return In(!(state is AbsSniperDialogState), messages);
	}

	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		return Out(state, state is AbsSniperDialogState);
	}

	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		return Out(state, false);
	}

	public override void Destroy()
	{
		foreach (NGUICompHolder compHolder in compHolders)
		{
			compHolder.Destroy();
		}
		base.Destroy();
	}
}
