/*
 * Lazily created singleton that owns the tutorial overlay: a panel, a dark background, a target
 * marker, a text label, and arrow, drag and zoom guides. Tutorial steps call Show first, which
 * turns on the panel and background and clears the text and all guides, so each step starts from a
 * blank overlay. They then add their own text and guides. Hide also turns off the target marker.
 * StartTutorial starts a tutorial only when none is running.
 */
using System;
using UnityEngine;
using jalriNor.Tutorials;
using jalriNor.Unity.GameObjects;

public class SniperTutorialManager : AbsTutorialManager
{
	private static SniperTutorialManager sInstance;

	public static SniperTutorialManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				// The first access finds or creates a GameObject named after this class and adds
				// the component to it.
				GameObject go = GameObjectExtensions.FindOrNew(typeof(SniperTutorialManager).Name);
				SniperTutorialManager m = go.GetComponentOrNew<SniperTutorialManager>();
				sInstance = m;
				return m;
			}

			return sInstance;
		}
	}

	public UIPanel panel;
	public UISprite blackBg;
	public UISprite target;
	public UILabel label;

	public GameObject guide;

	public GameObject guideDrag;

	public GameObject guideZoom;

	public virtual void Awake()
	{
		// The first instance wins, and later duplicates destroy only their component. Hide still
		// runs on a duplicate because Unity's Destroy takes effect later in the frame.
		if (sInstance == null || sInstance == this)
		{
			sInstance = this;
		}
		else
		{
			Destroy(this);
		}

		Hide();
	}

	private void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
		}
	}

	public void Show()
	{
		panel.gameObject.SetActiveRecursively(true);
		panel.enabled = true;
		blackBg.enabled = true;
		HideText();
		HideGuide();
		HideDrag();
		HideZoom();
	}

	public void Hide()
	{
		panel.gameObject.SetActiveRecursively(false);
		panel.enabled = false;
		blackBg.enabled = false;
		target.enabled = false;
		HideText();
		HideGuide();
		HideDrag();
		HideZoom();
	}

	public void ShowText(string text)
	{
		label.enabled = true;
		label.text = text;
	}

	public void HideText()
	{
		label.enabled = false;
	}

	public void ShowGuide(GameObject go, int zRotate = -135)
	{
		guide.SetActiveRecursively(true);
		Transform arrow = guide.transform.Find("guide_arrow").transform;
		// The default -135° arrow tweens toward (0.4, 0.6). Any other angle uses (0.6, 0.4).
		arrow.GetComponent<TweenAnchor>().to = zRotate == -135 ? new Vector2(0.4f, 0.6f) : new Vector2(0.6f, 0.4f);
		Vector3 euler = arrow.localEulerAngles;
		euler.z = zRotate;
		arrow.localEulerAngles = euler;
		UIAnchor anchor = guide.GetComponent<UIAnchor>();
		// Anchoring the guide to the given object makes the arrow follow that control.
		anchor.container = go;
	}

	public void HideGuide()
	{
		guide.SetActiveRecursively(false);
	}

	public void ShowDrag()
	{
		guideDrag.SetActiveRecursively(true);
	}

	public void HideDrag()
	{
		guideDrag.SetActiveRecursively(false);
	}

	public void ShowZoom()
	{
		guideZoom.SetActiveRecursively(true);
	}

	public void HideZoom()
	{
		guideZoom.SetActiveRecursively(false);
	}

	public void StartTutorial<T>(Action callback = null) where T : AbsSniperTutorial
	{
		if (!IsRunning())
		{
			// The callback is stored on the tutorial before it starts. Calls made while another
			// tutorial runs are ignored.
			T t = GetOrNew<T>();
			t.callback = callback;
			StartTutorials(t);
		}
	}

	public void StopTutorial()
	{
		if (CurrentTutorial != null)
		{
			CurrentTutorial.EndTutorial();
		}
	}
}
