using System.Collections;
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Sniper.Core;

/// <summary>
/// A weapon model with its data, magazine, recoil and sway curves, and the coroutines the
/// player's states run (idle, aim, fire, reload, walk).
/// </summary>
public abstract class AbsGun : MonoBehaviour
{
	public WeaponInfo weaponInfo;

	public bool isUseBullet;

	public bool isExplode;

	public bool isUnlimit;

	public int current_cart;

	public Transform fireTrans;

	public Transform aimTrans;

	public RecoilCurve recoilCurve;

	public RecoilCurve recoilCurveSlow;

	public RecoilCurve recoilOffsetCurve;

	public AimCurve aimCurve;

	/// <summary>
	/// Fills the magazine, gives the gun its curves (the curve views) and loads the weapon's parts.
	/// </summary>
	public virtual void Init(string partName = "")
	{
		current_cart = weaponInfo.GetCartCurrent();
		if (fireTrans == null)
		{
			fireTrans = transform;
		}
		if (aimTrans == null)
		{
			aimTrans = transform;
		}
		recoilCurve = LoadCurve<RecoilCurve>("items/RecoilCurve/RecoilCurve");
		recoilCurveSlow = LoadCurve<RecoilCurve>("items/RecoilCurve/RecoilCurve");
		recoilOffsetCurve = LoadCurve<RecoilCurve>("items/RecoilCurve/RecoilCurve");
		aimCurve = LoadCurve<AimCurve>("items/AimCurve/AimCurve");
		// The part models that the weapon's data names by their bundles, each under the gun; a part that arrives for a
		// gun already destroyed (the shop has drawn the gun again) goes too.
		for (int i = 0; i < weaponInfo.partAsNames.Length; i++)
		{
			if (!string.IsNullOrEmpty(weaponInfo.partAsNames[i]))
			{
				weaponInfo.LoadWeaponPart(weaponInfo.partAsNames[i].Replace(AssetBundleLoader.sSuffix, string.Empty), part =>
				{
					if (part == null) return;
					if (this == null) Destroy(part);
					else part.transform.parent = transform;
				});
			}
		}
	}

	private T LoadCurve<T>(string path) where T : Component
	{
		GameObject go = (GameObject)Instantiate(Resources.Load(path));
		go.transform.parent = transform;
		return go.GetComponent<T>();
	}

	public void Show()
	{
		SetVisible(true);
	}

	public void Hide()
	{
		SetVisible(false);
	}

	private void SetVisible(bool visible)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = visible;
		}
	}

	public bool IsFull()
	{
		return current_cart >= weaponInfo.GetCartCurrent();
	}

	public abstract IEnumerator IdleC(AbsItem user);

	public abstract IEnumerator AimC(AbsItem user);

	public abstract IEnumerator UseC(AbsItem user);

	public abstract IEnumerator ReloadC(AbsItem user);

	public abstract IEnumerator WalkC(AbsItem user);

	public abstract IEnumerator WalkDoneC(AbsItem user);
}
