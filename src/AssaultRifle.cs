/*
 * Runs the assault rifle's player-side behaviour as coroutines, one per player state (idle, aim,
 * fire, reload, walk). Each coroutine casts the user to InputPlayerController to drive hand
 * animations and cameras, and calls UIZoom to update the HUD. UseC keeps firing through the base
 * firing coroutine until the weapon is unavailable or the state machine has a change queued, then
 * asks for Reload if the magazine is empty. The ammo count current_cart is shared: it is read
 * after each shot and refilled by ReloadC.
 */
using System.Collections;
using UnityEngine;

public class AssaultRifle : AbsGunPlayer {
    #region implemented abstract members of AbsGunPlayer

    public override float GetHeadShotScale() {
        return 2;
    }

    public override float GetSta() {
        // Maps stability onto a value from 45 down to 8; for example, stability 100 gives t=0 and
        // 45, stability 60 gives t=0.5 and 26.5, and stability 20 gives 8. Mathf.Lerp clamps t, so
        // values above 100 stay at 45.
        var s = Mathf.Lerp(45f, 8f, (100f - weaponInfo.GetStabilityCurrent()) / 80);
        s = jalriNor.Cs.MathfHelper.Range(s, 8f, 45f);
        return s;
    }

    public override IEnumerator UseC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;

        // Fires once per pass and stops as soon as the weapon stops being available or the FSM has
        // a pending change or interrupt state.
        while (IsAvailable() &&
        inputPlayerController.fsmMachine.waitForChangeStates.Count == 0 &&
        inputPlayerController.fsmMachine.waitForInterruptStates.Count == 0) {
            // The hip-fire shot animation plays only when the zoom slider is at 0. Calling Stop
            // and then Play restarts it for every shot.
            if (UIZoom.slider.value == 0f) {
                inputPlayerController.AnimStop("handsFP01_assault01_shot");
                inputPlayerController.AnimPlay("handsFP01_assault01_shot");
            }
            // The base coroutine is stepped by hand so that its yields pass through this one, and
            // the loop resumes when it finishes.
            var baseUse = base.UseC(user);
            while (baseUse.MoveNext()) {
                yield return baseUse.Current;
            }
            UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
            // WaitForSeconds uses scaled time, so multiplying by timeScale keeps the real gap near
            // fire_rate; for example, at timeScale 0.5 the wait is fire_rate*0.5 scaled seconds,
            // which is fire_rate real seconds. The 0.1 floor keeps the wait from reaching zero.
            yield return new WaitForSeconds(weaponInfo.fire_rate * Mathf.Max(0.1f, Time.timeScale));
        }


        // Reached only after the loop exits, so an empty magazine hands over to Reload.
        if (current_cart <= 0) {
            inputPlayerController.ChangeState(PlayerState.Reload);
        }
    }

    public override IEnumerator IdleC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        inputPlayerController.zoomInFarCamera.fov = 20f;
        inputPlayerController.ShowHands();
        inputPlayerController.AnimCrossFade("handsFP01_assault01_idle", 0.3f);
        Show();
        UIZoom.ShowAssault();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        inputPlayerController.AimCamera(false, aimTrans);
        yield break;
    }

    public override IEnumerator AimC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        inputPlayerController.handAimCamera.fov = 20f;
        inputPlayerController.AnimCrossFade("handsFP01_assault01_aim", 0.1f, 2f);
        // Moves the camera into aim 0.2 s before the aim animation ends.
        yield return new WaitForSeconds(inputPlayerController.AnimLength("handsFP01_assault01_aim") - 0.2f);
        inputPlayerController.AimCamera(true, aimTrans);
        UIZoom.HideAssault();
    }

    public override IEnumerator ReloadC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        // The reload duration shrinks with the square of the reload stat; for example, a stat of
        // 20 gives 1.5+800/400 = 3.5 s, and 40 gives 2 s.
        float time = 1.5f + 800f / Mathf.Pow(weaponInfo.GetReloadCurrent(), 2);
        inputPlayerController.ShowHands();
        Show();
        inputPlayerController.AnimCrossFade("handsFP01_assault01_reload", 0.1f);
        SoundManager.Instance.PlayEffect("reload");
        UIZoom.Reload(time);
        yield return new WaitForSeconds(time);
        inputPlayerController.AnimCrossFade("handsFP01_assault01_idle", 0.3f);
        // The magazine is refilled only after the full wait; if the coroutine is stopped earlier,
        // current_cart keeps its old value.
        current_cart = weaponInfo.GetCartCurrent();
        UIZoom.UpdateCart(current_cart, weaponInfo.GetCartCurrent(), isUnlimit);
        inputPlayerController.AimCamera(false, aimTrans);
    }

    public override IEnumerator WalkC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        // A high layer gives the run animation priority over lower-layer hand clips.
        inputPlayerController._animation["handsFP01_assault01_run"].layer = 100;
        inputPlayerController.AnimCrossFade("handsFP01_assault01_run", 0.1f);
        yield break;
    }

    public override IEnumerator WalkDoneC(jalriNor.Sniper.Core.AbsItem user) {
        var inputPlayerController = (InputPlayerController)user;
        inputPlayerController.AnimStop("handsFP01_assault01_run");
        yield break;
    }

    public override void OnFire(jalriNor.Sniper.Core.AbsItem user) {
        // Everything is wrapped so that any exception from the cast, the effect or the HUD is
        // swallowed and OnFire never throws.
        try {
            var inputPlayerController = (InputPlayerController)user;

            // A muzzle flash appears on roughly 70% of shots.
            if (Random.value > 0.3f) {
                if (inputPlayerController.zoom > 0) {
                    // When zoomed, the flash is placed 8 units straight ahead of the real camera
                    // instead of at the barrel.
                    EffectManager.Instance.Play("gunfire_01", inputPlayerController.realCamera.transform.position + (inputPlayerController.realCamera.transform.rotation * new Vector3(0f, 0f, 8f)), inputPlayerController.realCamera.transform.eulerAngles, fireTrans);
                } else {
                    EffectManager.Instance.Play("gunfire_01", fireTrans.position, fireTrans.eulerAngles, fireTrans);
                }
            }

            // The HUD fire feedback runs on every shot, whether or not a flash was spawned.
            UIZoom.FireAssault(weaponInfo.fire_rate);
        } catch(System.Exception) {
        }
    }

    public override Vector2 GetDelta(Vector2 delta, float fov) {
        // Look input is divided by (1+fov); for example, fov 20 gives delta/21. An fov of 0 or
        // below leaves the input unchanged.
        if (fov > 0)
            delta /= (1 + fov) * 1;
        return delta;
    }

    #endregion
}
