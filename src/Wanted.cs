/*
 * Puts phoneGo into the player's hands while wantedCamera's view is shown on mr. Show freezes game
 * time, hides the gun, and plays a take-photo animation followed by a look-photo animation. Hide
 * restores time and either plays a put-away animation or restores the hands at once. Because the
 * time scale is 0 while shown, Update advances the active animation state by real time. The UI
 * stays locked while animations switch and is unlocked in delayed callbacks.
 */
using UnityEngine;
using jalriNor.Unity;

public class Wanted : MonoBehaviour
{
	public RenderTexture renderTexture;

	public Camera wantedCamera;

	public GameObject phoneGo;

	public MeshRenderer mr;

	public bool show;

	private float lastRealTime;

	private AnimationState state;

	private void Start()
	{
		// The texture is 512 square on high system levels and 256 otherwise.
		int textureSize = 512;
		if (!SysInfoManager.IsSysLevelHigh)
		{
			textureSize = 256;
		}
		int width = Mathf.RoundToInt(textureSize);
		int height = Mathf.RoundToInt(textureSize);
		this.renderTexture = new RenderTexture(width, height, 8);
		this.wantedCamera.targetTexture = this.renderTexture;
		// Only the left half of the texture is mapped (x scale 0.5, offset 0). The material is
		// shared, so every renderer using it changes.
		this.mr.sharedMaterial.mainTextureScale = new Vector2(0.5f, 1f);
		this.mr.sharedMaterial.mainTextureOffset = new Vector2(0f, 0f);
		this.mr.sharedMaterial.mainTexture = this.renderTexture;
	}

	private void OnDestroy()
	{
		// The texture is created at runtime in Start, so it is released here.
		if (this.renderTexture != null)
		{
			this.renderTexture.Release();
			this.renderTexture = null;
		}
	}

	private void Update()
	{
		// Adds only the last frame's real time, because lastRealTime is refreshed every frame;
		// frames whose deltaTime is one second or more are skipped.
		if (this.state != null && Time.deltaTime < 1f)
		{
			this.state.time += Time.realtimeSinceStartup - this.lastRealTime;
		}
		this.lastRealTime = Time.realtimeSinceStartup;
	}

	public void Show()
	{
		// UI input stays locked until the look-photo animation starts.
		SingletonScript<NGUIManager>.Instance.IsLocked = true;
		GameManager.Instance.playerController.ShowHands();
		// Freezing time stops gameplay, while Update keeps the hand animation moving in real time.
		Time.timeScale = 0f;
		PlayingState playingState = (PlayingState)SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name);
		// The rotate-view sprite is raised above the other UI while shown; Hide pushes it back to
		// -100.
		playingState.GetCompHolder("play_01panel").GetComponent<UISprite>("playing_rotateview").depth = 100000;
		this.phoneGo.transform.parent = GameManager.Instance.playerController.gunParentTrans;
		this.phoneGo.transform.localPosition = Vector3.zero;
		this.phoneGo.transform.localEulerAngles = Vector3.zero;
		GameManager.Instance.playerController.gun.Hide();
		// All hand animations stop before the take-photo state is enabled by hand at full weight.
		GameManager.Instance.playerController._animation.Stop();
		this.state = GameManager.Instance.playerController._animation["handsFP01_takephoto_01"];
		this.state.time = 0f;
		this.state.weight = 1f;
		this.state.enabled = true;
		// After the take-photo clip's length, that clip is replaced by look-photo and UI input is
		// unlocked.
		SingletonScript<Handler>.Instance.HandleDelay(delegate
		{
			GameManager.Instance.playerController._animation.Stop(this.state.name);
			this.state = GameManager.Instance.playerController._animation["handsFP01_lookphoto_01"];
			this.state.time = 0f;
			this.state.weight = 1f;
			this.state.enabled = true;
			SingletonScript<NGUIManager>.Instance.IsLocked = false;
		}, GameManager.Instance.playerController.AnimLength("handsFP01_takephoto_01"));
		this.show = true;
	}

	public void Hide()
	{
		// Does nothing unless shown. The timed put-away path runs only when an animation state is
		// active and the player is in Idle or Reload.
		if (this.show)
		{
			SingletonScript<NGUIManager>.Instance.IsLocked = true;
			PlayingState playingState = (PlayingState)SingletonScript<NGUIManager>.Instance.GetState(typeof(PlayingState).Name);
			playingState.GetCompHolder("play_01panel").GetComponent<UISprite>("playing_rotateview").depth = -100;
			Time.timeScale = 1f;
			this.show = false;
			if (this.state != null)
			{
				if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Idle || GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Reload)
				{
					// After the put-away clip's length, the phone returns under this object, and
					// the gun's idle routine restarts and the gun shows if the player is still
					// Idle. 0.3 seconds later, the state is cleared and the UI unlocked.
					GameManager.Instance.playerController._animation.Stop(this.state.name);
					this.state = GameManager.Instance.playerController._animation["handsFP01_putawayphoto_01"];
					this.state.time = 0f;
					this.state.weight = 1f;
					this.state.enabled = true;
					SingletonScript<Handler>.Instance.HandleDelay(delegate
					{
						this.phoneGo.transform.parent = base.transform;
						this.phoneGo.transform.localPosition = Vector3.zero;
						this.phoneGo.transform.localEulerAngles = Vector3.zero;
						if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Idle)
						{
							base.StartCoroutine(GameManager.Instance.playerController.gun.IdleC(GameManager.Instance.playerController));
							GameManager.Instance.playerController.gun.Show();
						}
						SingletonScript<Handler>.Instance.HandleDelay(delegate
						{
							this.state.weight = 0f;
							this.state = null;
							SingletonScript<NGUIManager>.Instance.IsLocked = false;
						}, 0.3f);
					}, GameManager.Instance.playerController.AnimLength("handsFP01_putawayphoto_01"));
					return;
				}
			}
			// Immediate path: return the phone and stop any animation state. The gun is shown in
			// Idle, and the hands are hidden in Aim with a sniper rifle.
			this.phoneGo.transform.parent = base.transform;
			this.phoneGo.transform.localPosition = Vector3.zero;
			this.phoneGo.transform.localEulerAngles = Vector3.zero;
			if (this.state != null)
			{
				GameManager.Instance.playerController._animation.Stop(this.state.name);
				this.state.weight = 0f;
				this.state = null;
			}
			if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Idle)
			{
				GameManager.Instance.playerController.gun.Show();
			}
			if (GameManager.Instance.playerController.fsmMachine.CurrentEnum == PlayerState.Aim)
			{
				if (GameManager.Instance.playerController.gun is SniperRifle)
				{
					GameManager.Instance.playerController.HideHands();
				}
			}
			SingletonScript<NGUIManager>.Instance.IsLocked = false;
		}
	}
}
