/*
 * Guide step on the weapon upgrade screen: tapping the gold upgrade button runs the upgrade, ends
 * the step and plays a sound.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion;
using UnityEngine;

public class WeaponPartUpgradeClick : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<WeaponUpgradeState>().GetCompHolder("upgrade_01panel").GetChild("upgrade_01_panelbtn01");
		Copy(btn);
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}

	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
		// Only when the upgrade screen was opened from the mission screen does this chain to
		// WeaponPartUpgradeBack, which guides the player back.
		if (GetState<WeaponUpgradeState>().LastState is MissionState) {
			NextTutorial = SniperTutorialManager.Instance.GetOrNew<WeaponPartUpgradeBack>();
		}
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
		case "upgrade_01_goldbtn101":
			GetState<WeaponUpgradeState>().Upgrade();
			EndTutorial();
			SingletonScript<SoundManager>.Instance.PlayEffect("button");
			break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
