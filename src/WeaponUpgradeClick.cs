/*
 * Guide step on the weapon shop that points at a gold button panel; tapping it opens the upgrade
 * screen and ends the step. The step also reads as done once WeaponPartUpgradeClick is done.
 */
using jalriNor.Unity;
using jalriNor.Cs;
using UnityEngine;
using jalriNor.Legion;

public class WeaponUpgradeClick : AbsSniperTutorial {

	public override void OnStart() {
		base.OnStart();
		SniperTutorialManager.Instance.Show();
		GameObject btn = GetState<WeaponSelectState>().GetCompHolder("weaponshop_01panel").GetChild("weaponshop_01_panelbtn01/weaponshop_01_panelgold02");
		Copy(btn);
		SniperTutorialManager.Instance.ShowGuide(btn, -135);
	}
		
	public override void OnEnd() {
		base.OnEnd();
		SniperTutorialManager.Instance.Hide();
	}

	public override void OnClick(GameObject go, object obj) {
		switch (go.name) {
			case "weaponshop_01_goldbtn102":
				// Passes the shop's current weaponInfo to the new upgrade screen.
				Singleton<DoodleLegion>.Instance.UINext<WeaponUpgradeState>(
					GetState<WeaponSelectState>().weaponInfo);
				EndTutorial();
				SingletonScript<SoundManager>.Instance.PlayEffect("button");
				break;
		}
	}

	public override int GetGroup() {
		return GROUP_INDEPENDENT;
	}

	// ~~~~~ 手动控制
	public override bool IsDone { get { return base.IsDone || SniperTutorialManager.Instance.GetOrNew<WeaponPartUpgradeClick>().IsDone; } set { base.IsDone = value; } }

}
