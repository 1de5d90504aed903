/*
 * Shows the loading screen as one UI state. Init registers a single centred, full-size panel. Both
 * ways in (PushIn, PopIn) activate the panel, reset its ring animation and hide platform ads. Both
 * ways out (PushOut, PopOut) wait one second before deactivating it.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Legion.UI;
using jalriNor.Unity;
using jalriNor.UI;

public class LoadingState : AbsSniperPanelState {
    public LoadingState() {

    }
    
    public override void Init() {
        AddCompHolder(new NGUICompHolder("loadingpanel", new Vector2(.5f, .5f), Vector2.one));
    }

    public override void OnClick(GameObject go) {
    }

    /// <summary>
    /// Each time the panel is shown, the black top and bottom bars are hidden and the two ring
    /// widgets restart from zero fill and zero horizontal offset.
    /// </summary>
    public override void Reset(params object[] messages) {
        base.Reset(messages);
        SingletonScript<BlackUIMask>.Instance.HideBlackTopBottom();
        GetCompHolder("loadingpanel").GetComponent<UISprite>("loading_loadingring_01").fillAmount = 0;
        GetCompHolder("loadingpanel").GetComponent<UIAnchor>("loading_loadingring_02").relativeOffset.x = 0;
    }

    public override IEnumerator PushIn(IUIState state, params object[] messages) {
        Active(true);
        Reset(messages);
        OnShowAds();
        yield break;
    }

    /// <summary>
    /// Keeps the loading panel visible for one more second after this state is asked to leave, then
    /// deactivates it.
    /// </summary>
    public override IEnumerator PushOut(IUIState state, params object[] messages) {
        yield return new WaitForSeconds(1f);
        Active(false);
        yield break;
    }
    
    public override IEnumerator PopIn(IUIState state, params object[] messages) {
        Active(true);
        Reset(messages);
        OnShowAds();
        yield break;
    }

    public override IEnumerator PopOut(IUIState state, params object[] messages) {
        yield return new WaitForSeconds(1f);
        Active(false);
        yield break;
    }
    
    public override void OnShowAds() {
        DoodlePlatform.HideAds();
        DoodlePlatform.HideExitAds();
        DoodlePlatform.HideFeatureview();
    }

    public override void OnHideAds() {

    }

    /// <summary>
    /// The getter always reports no previous state, while the setter still stores the value in the
    /// base class.
    /// </summary>
    public override IUIState LastState {
        get { return null; }
        set {
            base.LastState = value;
        }
    }
}
