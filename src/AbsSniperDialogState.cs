/*
 * A dialog over the current screen: no black fade and no ads of its own; the screen below stays
 * visible, and the dialog goes away when it is left.
 */
using System.Collections;
using jalriNor.UI;

public abstract class AbsSniperDialogState : AbsSniperPanelState
{
	public override bool IsBlackIn()
	{
		return false;
	}

	public override void OnShowAds()
	{
	}

	public override void OnHideAds()
	{
	}

	public override IEnumerator PushOut(IUIState state, params object[] messages)
	{
		Active(false);
		yield break;
	}

	public override IEnumerator PopOut(IUIState state, params object[] messages)
	{
		Active(false);
		yield break;
	}
}
