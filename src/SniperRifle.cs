/*
 * Runs the bolt-style sniper rifle's player-side states. The first use from Idle or Reload only
 * zooms the scope, and later uses fire one shot through base.UseC before returning to the previous
 * FSM state. Aiming hides the hands and weapon and shows the scope overlay while lowering the city
 * ambience; idle and reload reverse this. An empty magazine triggers Reload after a short delay,
 * and ReloadC refills current_cart.
 */
using System.Collections;
using UnityEngine;

public class SniperRifle : AbsGunPlayer {
    /// <summary>
    /// Set to false after the first shot, so the scream and the Nervous call happen once per
    /// instance.
    /// </summary>
    bool first = true;

    #region implemented abstract members of AbsGunPlayer

    public override float GetHeadShotScale() {
        return 2;
    }

    public override float GetSta() {
        // Maps stability onto 1 to 0.5; stability 100 gives 1, 60 gives 0.75 and 20 or below gives
        // 0.5.
        var s = Mathf.Lerp(1f, 0.5f, (100f - weaponInfo.GetStabilityCurrent()) / 80);
        s = jalriNor.Cs.MathfHelper.Range(s, 0.5f, 1f);
        return s;
    }

    public override IEnumerator UseC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;

        if (IsAvailable()) {
            // Coming from Idle or Reload, a use only zooms the scope to 0.7 and fires nothing.
            if (inputPlayerController.fsmMachine.LastEnum == PlayerState.Idle
                || inputPlayerController.fsmMachine.LastEnum == PlayerState.Reload) {
                UIZoom.slider.value = 0.7f;
            } else {
                var baseUse = base.UseC(user);
                while (baseUse.MoveNext()) {
                    yield return baseUse.Current;
                }
                UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
                if (first) {
                    first = false;
                    SoundManager.Instance.PlayEffect("scream");
                    GameManager.Instance.Nervous();
                }

                // The post-shot wait is skipped when the shot emptied the magazine, so the reload
                // can follow quickly.
                if (current_cart > 0) {
                    yield return new WaitForSeconds(weaponInfo.fire_rate * Mathf.Max(0.1f, Time.timeScale));
                }
            }

            // Returns the FSM to the state that was active before this use.
            inputPlayerController.LastState();
            if (current_cart <= 0) {
                // The 0.15 s delay lets LastState take effect before Reload is requested.
                Handler.Instance.HandleDelay(() => inputPlayerController.ChangeState(PlayerState.Reload), 0.15f);
            }
        } else {
            // With the weapon unavailable, a use goes straight to reloading.
            inputPlayerController.ChangeState(PlayerState.Reload);
        }
    }

    public override IEnumerator IdleC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        inputPlayerController.ShowHands();
        inputPlayerController.AnimCrossFade("handsFP01_sniper01_idle", 0.3f);
        Show();
        // Only this coroutine guards against a missing UIZoom.
        if (UIZoom != null) {
            UIZoom.HideSniperScope();
            UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        }

        // Restores the city ambience to full volume, which AimC lowers to 0.6.
        SoundManager.Instance.GetAudioSource("city").volume = 1.0f;
        yield break;
    }

    public override IEnumerator AimC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        SoundManager.Instance.PlayEffect("open_scope");
        inputPlayerController.AnimCrossFade("handsFP01_sniper01_aim", 0.1f);
        // Waits 0.05 s past the end of the aim clip before swapping the hands for the scope
        // overlay.
        yield return new WaitForSeconds(inputPlayerController.AnimLength("handsFP01_sniper01_aim") + 0.05f);
        inputPlayerController.HideHands();
        Hide();
        UIZoom.ShowSniperScope();
        SoundManager.Instance.GetAudioSource("city").volume = 0.6f;
    }

    public override IEnumerator ReloadC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        float time = 1.5f + 800f / Mathf.Pow(weaponInfo.GetReloadCurrent(), 2);
        // Leaving aim for reload resets the zoom slider to 0.
        if (inputPlayerController.fsmMachine.LastEnum == PlayerState.Aim) {
            UIZoom.slider.value = 0f;
        }
        inputPlayerController.ShowHands();
        Show();
        UIZoom.HideSniperScope();
        inputPlayerController.AnimCrossFade("handsFP01_sniper01_reload", 0.1f);
        SoundManager.Instance.PlayEffect("reload");
        UIZoom.Reload(time);
        yield return new WaitForSeconds(time);
        inputPlayerController.AnimCrossFade("handsFP01_sniper01_idle", 0.3f);
        current_cart = weaponInfo.GetCartCurrent();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
    }

    public override IEnumerator WalkC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        inputPlayerController.AnimCrossFade("handsFP01_assault01_run", 0.1f);
        yield break;
    }

    public override IEnumerator WalkDoneC(jalriNor.Sniper.Core.AbsItem user) {
        yield break;
    }

    public override void OnFire(jalriNor.Sniper.Core.AbsItem user) {
        // The sniper fire HUD appears only when ammo remains.
        if (current_cart > 0) {
            UIZoom.FireSniper(weaponInfo.fire_rate);
        }
    }
    public override Vector2 GetDelta(Vector2 delta, float fov) {
        // The extra factor of 3 slows aiming more than the other guns; for example, fov 20 divides
        // input by 63.
        if (fov > 0)
            delta /= (1 + fov) * 3;
        return delta;
    }

    #endregion
}
