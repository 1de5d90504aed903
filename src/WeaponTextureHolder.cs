/*
 * Shows the gun camera's render texture on a UI panel. Dragging the panel rotates the weapon, and
 * when canToggle is set, tapping it tweens the panel to full screen and back. fullScreen tracks
 * the current layout, and Reset restores the configured offset, size and depth without animation.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class WeaponTextureHolder : NGUICompHolder {
    public bool fullScreen;
    public bool canToggle = true;

    public WeaponTextureHolder(string prefabName) : base(prefabName) {

    }

    public WeaponTextureHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize, bool canToggle = true) : base(prefabName, relativeOffset, relativeSize) {
        this.canToggle = canToggle;
    }

    public override void Init() {
        base.Init();
        // The panel displays whatever GunCamera renders into its texture.
        GetComponent<UITexture>("weapontexture").mainTexture = GunCamera.Instance.renderTexture;
    }

    public override void OnClick(GameObject go) {
        switch (go.name) {
            case "weapontexture":
                if(canToggle)
                    Toggle();
                break;
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta) {
        switch (go.name) {
            case "weapontexture":
                // When the character scene is active the drag goes straight to the camera. In the
                // gun-only view the vertical delta is flipped first.
                if(WeaponDetailHolder.sSceneManGo!=null && WeaponDetailHolder.sSceneManGo.active)
                    GunCamera.Instance.Rotate(delta);
                else {
                    delta.y = -delta.y;
                    GunCamera.Instance.Rotate(delta);
                }
                // Keeps the size of the vertical spin speed but takes its sign from the horizontal
                // drag, e.g. delta.x -3 makes velocity.y negative. A delta.x of zero also counts
                // as negative.
                GunCamera.Instance.velocity.y = Mathf.Abs(GunCamera.Instance.velocity.y) * (delta.x > 0 ? 1 : -1);
                break;
        }
    }
    
    public void Reset() {
        fullScreen = false;
        go.transform.GetComponent<UIAnchor>().relativeOffset = relativeOffset;
        go.transform.GetComponent<UIStretch>().relativeSize = relativeSize;
        // 90 is the normal depth. Toggle raises it to 9000 while the panel is full screen.
        go.GetComponent<UIPanel>().depth = 90;
    }

    public void Toggle() {
        fullScreen = !fullScreen;
        // Depth is raised before growing, so the panel draws on top for the whole 0.5 s tween from
        // the configured layout to a centred, full-size panel.
        if (fullScreen) {
            go.GetComponent<UIPanel>().depth = 9000;
            
            TweenAnchor tweenAnchor = go.transform.GetComponent<TweenAnchor>();
            tweenAnchor.from = relativeOffset;
            tweenAnchor.to = new Vector2(.5f, .5f);
            tweenAnchor.duration = 0.5f;
            tweenAnchor.ResetToBeginning();
            tweenAnchor.enabled = true;

            TweenStretch tweenStretch = go.transform.GetComponent<TweenStretch>();
            tweenStretch.from = relativeSize;
            tweenStretch.to = new Vector2(1, 1);
            tweenStretch.duration = 0.5f;
            tweenStretch.ResetToBeginning();
            tweenStretch.enabled = true;
        } else {
            TweenAnchor tweenAnchor = go.transform.GetComponent<TweenAnchor>();
            tweenAnchor.from = new Vector2(.5f, .5f);
            tweenAnchor.to = relativeOffset;
            tweenAnchor.duration = 0.3f;
            tweenAnchor.ResetToBeginning();
            tweenAnchor.enabled = true;

            TweenStretch tweenStretch = go.transform.GetComponent<TweenStretch>();
            tweenStretch.from = new Vector2(1, 1);
            tweenStretch.to = relativeSize;
            tweenStretch.duration = 0.3f;
            tweenStretch.ResetToBeginning();
            tweenStretch.enabled = true;
            // Depth drops back to 90 only after the 0.3 s shrink tween, so the panel stays on top
            // while it shrinks.
            Handler.Instance.HandleDelay(() => {
                go.transform.GetComponent<UIPanel>().depth = 90;
            }, 0.3f, true);
        }
    }
}
