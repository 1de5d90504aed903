using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/// <summary>
/// The playing HUD around the zoom slider: the slider drives the player's zoom, and the gun
/// shows its crosshair or scope, ammunition, reload bar and fire kick here.
/// </summary>
public class PlayerZoom : SingletonScript<PlayerZoom>
{
	public UISlider slider;

	public UISprite deadglass;

	public GameObject assaultAim;

	// Crosshair parts pushed out from the centre on each assault shot.
	public List<Transform> aimParts;

	public float aimSpread = 10f;

	public GameObject sniperScope;

	public UILabel distanceLabel;

	public GameObject reloadingGo;

	public UISprite reloadingBar;

	public UILabel ammoLabel;

	public UILabel ammoMaxLabel;

	private Dictionary<Transform, Vector3> basePositions = new Dictionary<Transform, Vector3>();

	private InputPlayerController player;

	// The player of the mission, once there is one.
	private InputPlayerController Player
	{
		get
		{
			if (player == null)
			{
				player = (InputPlayerController)FindObjectOfType(typeof(InputPlayerController));
			}
			return player;
		}
	}

	public override void Awake()
	{
		base.Awake();
		slider.onValueChange += OnZoom;
		reloadingGo.SetActiveRecursively(false);
	}

	private void OnZoom(float value)
	{
		if (Player != null)
		{
			Player.Zoom(value);
		}
	}

	private void Update()
	{
		if (Player != null)
		{
			distanceLabel.text = string.Format("{0}m", Mathf.RoundToInt(Player.GetAimDistance()));
		}
	}

	public void UpdateCart(int current, int max, bool unlimited)
	{
		ammoLabel.text = unlimited ? "--" : current.ToString();
		ammoMaxLabel.text = max.ToString();
	}

	public void ShowAssault()
	{
		assaultAim.SetActiveRecursively(true);
	}

	public void HideAssault()
	{
		assaultAim.SetActiveRecursively(false);
	}

	public void ShowSniperScope()
	{
		sniperScope.SetActiveRecursively(true);
	}

	public void HideSniperScope()
	{
		sniperScope.SetActiveRecursively(false);
	}

	/// <summary>
	/// Shows the reload bar filling up over that many seconds.
	/// </summary>
	public void Reload(float seconds)
	{
		StopCoroutine("ReloadC");
		StartCoroutine("ReloadC", seconds);
	}

	private IEnumerator ReloadC(float seconds)
	{
		reloadingGo.SetActiveRecursively(true);
		float time = 0f;
		while (time < seconds)
		{
			reloadingBar.fillAmount = time / seconds;
			time += Time.deltaTime;
			yield return null;
		}
		reloadingGo.SetActiveRecursively(false);
	}

	public void FireAssault(float fireRate)
	{
		for (int i = 0; i < aimParts.Count; i++)
		{
			StartCoroutine(KickC(aimParts[i], BasePosition(aimParts[i]).normalized * aimSpread, fireRate));
		}
	}

	public void FireSniper(float fireRate)
	{
		StartCoroutine(KickC(sniperScope.transform, new Vector3(0f, -aimSpread, 0f), fireRate));
	}

	private Vector3 BasePosition(Transform trans)
	{
		Vector3 position;
		if (!basePositions.TryGetValue(trans, out position))
		{
			position = trans.localPosition;
			basePositions[trans] = position;
		}
		return position;
	}

	// Moves the transform by offset, then back to its place over time.
	private IEnumerator KickC(Transform trans, Vector3 offset, float time)
	{
		Vector3 basePosition = BasePosition(trans);
		float elapsed = 0f;
		time = Mathf.Max(0.01f, time);
		while (elapsed < time)
		{
			trans.localPosition = basePosition + offset * (1f - elapsed / time);
			elapsed += Time.deltaTime;
			yield return null;
		}
		trans.localPosition = basePosition;
	}
}
