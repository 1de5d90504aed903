/*
 * Guide step on the weapon upgrade screen that points at one part panel; tapping the magazine
 * background ends the step, then selects the magazine part.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion;
using UnityEngine;

public class WeaponPartClick : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<WeaponUpgradeState>().GetCompHolder("upgrade_01panel").GetChild("upgrade_01_panel01/upgrade_01_panelstyle04");
		Copy(btn);
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}

	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
		case "upgrade_01_bg_magazine":
			// Unlike most steps here, EndTutorial runs before the screen action.
			EndTutorial();
			GetState<WeaponUpgradeState>().SetPart("magazine");
			SingletonScript<SoundManager>.Instance.PlayEffect("button");
			break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}
}
