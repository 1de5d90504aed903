using System.Collections;
using UnityEngine;

public class SniperRifle : AbsGunPlayer {
    bool first = true;

    #region implemented abstract members of AbsGunPlayer

    public override float GetHeadShotScale() {
        return 2;
    }

    public override float GetSta() {
        var s = Mathf.Lerp(1f, 0.5f, (100f - weaponInfo.GetStabilityCurrent()) / 80);
        s = jalriNor.Cs.MathfHelper.Range(s, 0.5f, 1f);
        return s;
    }

    public override IEnumerator UseC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;

        if (IsAvailable()) {
            if (input_Player_Controller.fsmMachine.LastEnum == PlayerState.Idle
                || input_Player_Controller.fsmMachine.LastEnum == PlayerState.Reload) {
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

                if (current_cart > 0) {
                    yield return new WaitForSeconds(weaponInfo.fire_rate * Mathf.Max(0.1f, Time.timeScale));
                }
            }

            input_Player_Controller.LastState();
            if (current_cart <= 0) {
                Handler.Instance.HandleDelay(() => input_Player_Controller.ChangeState(PlayerState.Reload), 0.15f);
            }
        } else {
            input_Player_Controller.ChangeState(PlayerState.Reload);
        }
    }

    public override IEnumerator IdleC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller.ShowHands();
        input_Player_Controller.AnimCrossFade("handsFP01_sniper01_idle", 0.3f);
        Show();
        if (UIZoom != null) {
            UIZoom.HideSniperScope();
            UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        }

        SoundManager.Instance.GetAudioSource("city").volume = 1.0f;
        yield break;
    }

    public override IEnumerator AimC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        SoundManager.Instance.PlayEffect("open_scope");
        input_Player_Controller.AnimCrossFade("handsFP01_sniper01_aim", 0.1f);
        yield return new WaitForSeconds(input_Player_Controller.AnimLength("handsFP01_sniper01_aim") + 0.05f);
        input_Player_Controller.HideHands();
        Hide();
        UIZoom.ShowSniperScope();
        SoundManager.Instance.GetAudioSource("city").volume = 0.6f;
    }

    public override IEnumerator ReloadC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        float time = 1.5f + 800f / Mathf.Pow(weaponInfo.GetReloadCurrent(), 2);
        if (input_Player_Controller.fsmMachine.LastEnum == PlayerState.Aim) {
            UIZoom.slider.value = 0f;
        }
        input_Player_Controller.ShowHands();
        Show();
        UIZoom.HideSniperScope();
        input_Player_Controller.AnimCrossFade("handsFP01_sniper01_reload", 0.1f);
        SoundManager.Instance.PlayEffect("reload");
        UIZoom.Reload(time);
        yield return new WaitForSeconds(time);
        input_Player_Controller.AnimCrossFade("handsFP01_sniper01_idle", 0.3f);
        current_cart = weaponInfo.GetCartCurrent();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
    }

    public override IEnumerator WalkC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller.AnimCrossFade("handsFP01_assault01_run", 0.1f);
        yield break;
    }

    public override IEnumerator WalkDoneC(jalriNor.Sniper.Core.AbsItem user) {
        yield break;
    }

    public override void OnFire(jalriNor.Sniper.Core.AbsItem user) {
        if (current_cart > 0) {
            UIZoom.FireSniper(weaponInfo.fire_rate);
        }
    }
    public override Vector2 GetDelta(Vector2 delta, float fov) {
        if (fov > 0)
            delta /= (1 + fov) * 3;
        return delta;
    }

    #endregion
}
