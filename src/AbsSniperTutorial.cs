/*
 * Base for guide steps that clone one real UI control into the tutorial panel, send clicks on the
 * clone to the subclass's OnClick, and destroy the clone when the step ends. Independent steps
 * keep their own completion state, while grouped steps share one PlayerPrefs flag per group, so
 * every step of a group reads as done together.
 */
using System;
using jalriNor.Tutorials;
using jalriNor.UI;
using jalriNor.Cs;
using jalriNor.Unity;
using UnityEngine;

public abstract class AbsSniperTutorial : AbsTutorial {

	public const int GROUP_INDEPENDENT = -1;
	public const int GROUP_MISSION_1 = 1;
	public const int GROUP_MISSION_2 = 2;

	public Action callback;

	public GameObject copyGo;



	public abstract int GetGroup();

	public abstract void OnClick(GameObject go, object obj);

	public override void OnStart() {
		NGUIManager.Instance.lockBack = true;

		Handler.Instance.HandleDelay(() => {
			Singleton<FlurryLogger>.Instance.Tutorial_Start(GetType().Name);
		}, 0.3f);
	}

	public override void OnEnd() {
		// Grouped steps leave the back action locked after they end.
		if (GetGroup() == GROUP_INDEPENDENT) {
			// ~~~~~~~ 独立教程
			NGUIManager.Instance.lockBack = false;
		}


		if (copyGo != null) {
			NGUIClick[] clicks = copyGo.GetComponentsInChildren<NGUIClick>();
			for (int i = 0; i < clicks.Length; i++) {
				clicks[i].onClick -= OnClick;
			}
			GameObject.Destroy(copyGo);
		}

		Singleton<GameContext>.Instance.st_complete_tutorial++;

		Handler.Instance.HandleDelay(() => {
			Singleton<FlurryLogger>.Instance.Tutorial_Complete(GetType().Name);
		}, 0.5f);
	}

	public override void EndTutorial() {
		base.EndTutorial();
		if (callback != null) {
			callback.Invoke();
		}
	}

	public override bool IsDone {
		get {
			if (GetGroup() == GROUP_INDEPENDENT) {
				return base.IsDone;
			}
			// The key is "T_" plus the group, e.g. "T_1" for GROUP_MISSION_1; a missing key reads
			// as 0, which means not done.
			return PlayerPrefs.GetInt("T_" + GetGroup(), 0) == 1;
		}
		set {
			if (GetGroup() == GROUP_INDEPENDENT) {
				base.IsDone = value;
			} else {
				PlayerPrefs.SetInt("T_" + GetGroup(), value ? 1 : 0);
			}
		}
	}

	public T GetState<T>() where T : IUIState {
		return NGUIManager.Instance.GetState<T>();
	}

	public void Copy(GameObject gameObject) {
		copyGo = UnityEngine.Object.Instantiate(gameObject) as GameObject;
		// Only the root of a clone gets the "(Clone)" suffix, so stripping it lets OnClick and
		// OnDrag match the control by its original name.
		copyGo.name = copyGo.name.Replace("(Clone)", string.Empty);
		copyGo.transform.parent = SniperTutorialManager.Instance.panel.transform;
		copyGo.transform.localScale = Vector3.one;
		NGUIClick[] clicks = copyGo.GetComponentsInChildren<NGUIClick>();
		for (int i = 0; i < clicks.Length; i++) {
			clicks[i].onClick += OnClick;
		}
	}
}
