using System.Collections;
using UnityEngine;

public class Pistol : AbsGunPlayer {
    public override void Init(string partName = "") {
        base.Init(partName);
        aimCurve.xScale = aimCurve.yScale = 0f;
    }

    public override float GetHeadShotScale() {
        return 3;
    }

    public override float GetSta() {
        var s = Mathf.Lerp(45f, 8f, (100f - weaponInfo.GetStabilityCurrent()) / 80);
        s = jalriNor.Cs.MathfHelper.Range(s, 8f, 45f);
        return s;
    }

    public override IEnumerator UseC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;

        while (IsAvailable() &&
            input_Player_Controller.fsmMachine.waitForChangeStates.Count == 0 &&
            input_Player_Controller.fsmMachine.waitForInterruptStates.Count == 0) {
            if (UIZoom.slider.value == 0f) {
                input_Player_Controller.AnimStop("handsFP01_pistol01_shot");
                input_Player_Controller.AnimPlay("handsFP01_pistol01_shot");
            } else {
                input_Player_Controller.AnimStop("handsFP01_pistol01_aim_shoot");
                input_Player_Controller.AnimPlay("handsFP01_pistol01_aim_shoot");
            }
            var baseUse = base.UseC(user);
            while (baseUse.MoveNext()) {
                yield return baseUse.Current;
            }
            UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
            yield return new WaitForSeconds(weaponInfo.fire_rate * Mathf.Max(0.1f, Time.timeScale));
        }


        if (current_cart <= 0) {
            input_Player_Controller.ChangeState(PlayerState.Reload);
        }
    }

    public override IEnumerator IdleC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller.zoomInFarCamera.fov = 20f;
        input_Player_Controller.ShowHands();
        input_Player_Controller.AnimCrossFade("handsFP01_pistol01_idle", 0.3f);
        Show();
        UIZoom.ShowAssault();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        input_Player_Controller.AimCamera(false, aimTrans);
        yield break;
    }

    public override IEnumerator AimC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller.handAimCamera.fov = 30f;
        input_Player_Controller.AnimCrossFade("handsFP01_pistol01_aim", 0.1f, 2f);
        yield return new WaitForSeconds(input_Player_Controller.AnimLength("handsFP01_pistol01_aim") - 0.2f);
        input_Player_Controller.AimCamera(true, aimTrans);
        UIZoom.HideAssault();
    }

    public override IEnumerator ReloadC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        float time = 1.5f + 800f / Mathf.Pow(weaponInfo.GetReloadCurrent(), 2);
        input_Player_Controller.ShowHands();
        Show();
        input_Player_Controller.AnimCrossFade("handsFP01_pistol01_reload", 0.1f);
        SoundManager.Instance.PlayEffect("reload");
        UIZoom.Reload(time);
        yield return new WaitForSeconds(time);
        input_Player_Controller.AnimCrossFade("handsFP01_pistol01_idle", 0.3f);
        current_cart = weaponInfo.GetCartCurrent();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        input_Player_Controller.AimCamera(false, aimTrans);
    }

    public override IEnumerator WalkC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller._animation["handsFP01_pistol01_run"].layer = 100;
        input_Player_Controller.AnimCrossFade("handsFP01_pistol01_run", 0.1f);
        yield break;
    }

    public override IEnumerator WalkDoneC(jalriNor.Sniper.Core.AbsItem user) {
        var input_Player_Controller = (InputPlayerController)user;
        input_Player_Controller.AnimStop("handsFP01_pistol01_run");
        yield break;
    }

    public override void OnFire(jalriNor.Sniper.Core.AbsItem user) {
        try {
            var input_Player_Controller = (InputPlayerController)user;

            if (Random.value > 0.3f) {
                if (input_Player_Controller.zoom > 0) {
                    EffectManager.Instance.Play("gunfire_02", input_Player_Controller.realCamera.transform.position + (input_Player_Controller.realCamera.transform.rotation * new Vector3(0f, 0f, 8f)), input_Player_Controller.realCamera.transform.eulerAngles, fireTrans);
                } else {
                    EffectManager.Instance.Play("gunfire_02", fireTrans.position, fireTrans.eulerAngles, fireTrans);
                }
            }

            UIZoom.FireAssault(weaponInfo.fire_rate);
        } catch(System.Exception) {
        }
    }
    public override Vector2 GetDelta(Vector2 delta, float fov) {
        if (fov > 0)
            delta /= (1 + fov) * 1;
        return delta;
    }
}
