/*
 * Drives the first-person player. Init loads the gun, and a state machine then runs the gun's
 * idle, aim, fire and reload coroutines. Each frame the view angles are built from viewLocalEuler
 * plus recoil, aim-curve and shake offsets. A zoom value from 0 to 1, set by Zoom and by pinch
 * gestures, blends realCamera toward reference cameras in Update, while ZoomCheck in FixedUpdate
 * switches between Idle and Aim from the same value. A ray through the screen centre, bent by
 * recoil, picks the aimed target each frame, and targets get OnAim and OnUnaim messages as it
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.FSM;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;

public class InputPlayerController : AbsPlayerController
{
	/// <summary>
	/// Turned on in Awake on lower system levels; on high levels only its Light component is
	/// switched off.
	/// </summary>
	public GameObject lightGo;

	/// <summary>
	/// Current aim position. The player transform is parented under it, and its x and y rotation
	/// limits bound the view; Update skips view and zoom work while it is null.
	/// </summary>
	public AimPosition aimPosition;

	public Transform handTrans;

	public Transform gunParentTrans;

	public AbsGun gun;

	public List<Renderer> handRenderers;

	public Transform fireTrans;

	public Camera realCamera;

	public Camera handCamera;

	public Camera handAimCamera;

	public Camera zoomOutCamera;

	public Camera zoomInFarCamera;

	public Camera zoomInNearCamera;

	/// <summary>
	/// Zoom amount, kept in 0..1 by Zoom; ZoomUpdate and ZoomCheck treat 0.01 or less as zoomed
	/// out.
	/// </summary>
	public float zoom;

	public FollowerItem1 followerItem;

	/// <summary>
	/// Drag multiplier, recomputed from the active camera's field of view on every RotateView call.
	/// </summary>
	public float tmpDragScale = 1;

	/// <summary>
	/// Scratch child transform that GetShotInfo uses to apply recoil angles to the centre ray.
	/// </summary>
	private Transform aimTrans;

	/// <summary>
	/// Last shot result that was not null. It is kept when the ray hits nothing, so GetAimDistance
	/// still reports the previous target.
	/// </summary>
	public ShotInfo shotInfo;

	private Transform tmpLookAtTrans;

	private Transform tmpLookAtParentTrans;

	/// <summary>
	/// Base view angles (pitch in x, yaw in y) in the aim position's local space; Update adds
	/// recoil and aim offsets on top without storing them here.
	/// </summary>
	public Vector2 viewLocalEuler;

	/// <summary>
	/// Set on the first drag with a sniper rifle, so the roger sound plays once.
	/// </summary>
	private bool firstDrag;

	/// <summary>
	/// Zoom value at the last zoom sound, used to throttle that sound.
	/// </summary>
	private float lastZoom;

	/// <summary>
	/// Multiplied by smoothDeltaTime to get the per-frame blend fraction in ZoomUpdate.
	/// </summary>
	private float lerpSpeed = 5;

	private List<AbsSkill> skills = new List<AbsSkill>();

	/// <summary>
	/// Set by explosion events and consumed by the next Update, which starts one Shake.
	/// </summary>
	public bool shake;

	/// <summary>
	/// Written by Shake. Update applies it as the local position, and ZoomUpdate adds it to the
	/// camera position.
	/// </summary>
	public Vector3 shakeOffset;

	/// <summary>
	/// Largest shake offset, approached at the end of a shake.
	/// </summary>
	public float shakeAmount = 0.01f;

	public override void Awake()
	{
		if (!SysInfoManager.IsSysLevelHigh)
		{
			lightGo.SetActiveRecursively(true);
		}
		else
		{
			lightGo.GetComponent<Light>().enabled = false;
		}
		GameManager.Instance.playerController = this;
		// Components are cached only when the base class has not already set them.
		if (this._transform == null)
		{
			this._transform = base.transform;
		}
		if (this._animation == null)
		{
			this._animation = base.animation;
		}
		if (this._rigidbody == null)
		{
			this._rigidbody = base.rigidbody;
		}
		this.fsmMachine = new AbsFSMController<PlayerState>.ControllerFSMMachine(this);
		// Putting the shoot clips on layer 100 lets them take precedence over lower-layer
		// animations when blended.
		this._animation["handsFP01_assault01_aim_shoot"].layer = 100;
		this._animation["handsFP01_pistol01_aim_shoot"].layer = 100;
		// Created as a child so it moves with the player; GetShotInfo rewrites its pose on every
		// call.
		this.aimTrans = new GameObject("aimTrans").transform;
		this.aimTrans.parent = this._transform;
		// Paired with the unregister in OnDestroy, so the handler is removed when this object is
		// destroyed.
		Singleton<DoodleLegion>.Instance.EventRegister<ExplodeItem>(OnExplodeItem);
	}

	private void OnDestroy()
	{
		Singleton<DoodleLegion>.Instance.EventUnregister<ExplodeItem>(OnExplodeItem);
	}

	private void OnExplodeItem(ExplodeItem item)
	{
		this.shake = true;
	}

	public void Init()
	{
		// The weapon is requested before the object is activated and MainLoopC starts; Idle is
		// entered only from the load callback, once the gun exists.
		LoadWeapon();
		base.gameObject.SetActiveRecursively(true);
		StartCoroutine("MainLoopC");
	}

	private void LoadWeapon()
	{
		// Weapon choice starts from the sniper type, replaced by the mission's weapon type when
		// there is mission info. Daily missions use the stored daily weapon and fall back to the
		// equipped weapon of that type. In the mission editor the type comes from the district's
		// mission info, but a daily weapon already chosen is kept.
		PlayingSceneParam sceneParam = SingletonScript<Global>.Instance.GetSceneParam<PlayingSceneParam>("Playing");
		jalriNor.Excel.WeaponInfo weaponInfo = null;
		int weaponType = XGWeapon.WEAPON_TYPE_SNIPER;
		if (sceneParam != null)
		{
			if (sceneParam.missionInfo != null)
			{
				weaponType = sceneParam.missionInfo.weapon_type;
				if (sceneParam.missionInfo.type == jalriNor.Excel.MissionInfo.TYPE_DAILY)
				{
					weaponInfo = GameData.Instance.GetWeaponInfo(Singleton<GameContext>.Instance.GetKvPref<string>(GameContext.DAILY_WEAPON));
					if (weaponInfo == null)
					{
						weaponInfo = this.GetWeaponInfo(weaponType);
					}
					GameData.Instance.WeaponInfoCalc(weaponInfo);
				}
			}
		}
		if (SingletonScript<MissionBuilder>.Instance.isEditor)
		{
			weaponType = SingletonScript<SceneMapDistrict>.Instance.missionInfo.weapon_type;
		}
		if (weaponInfo == null)
		{
			weaponInfo = this.GetWeaponInfo(weaponType);
		}
		// The callback parents the gun under gunParentTrans, resets its pose, and sets the near
		// zoom camera's field of view from the weapon's current zoom.
		weaponInfo.LoadWeapon(delegate(AbsGun newGun)
		{
			this.gun = newGun;
			this.gun.weaponInfo = weaponInfo;
			this.gun.transform.parent = this.gunParentTrans;
			this.gun.transform.localPosition = Vector3.zero;
			this.gun.transform.localEulerAngles = Vector3.zero;
			this.gun.Init(string.Empty);
			// Mathf.Lerp clamps its t to 0..1, so zoom 100 gives 2 degrees, 70 gives 6 and 40 or
			// less gives 10; a higher zoom gives a narrower view.
			float fieldOfView = Mathf.Lerp(2f, 10f, (100f - this.gun.weaponInfo.GetZoomCurrent()) / 60f);
			fieldOfView = MathfHelper.Range(fieldOfView, 2f, 10f);
			this.zoomInNearCamera.fov = fieldOfView;
			this.ChangeState(PlayerState.Idle);
		});
	}

	/// <summary>
	/// Returns the equipped weapon of the given type after running WeaponInfoCalc on it.
	/// </summary>
	public jalriNor.Excel.WeaponInfo GetWeaponInfo(int weaponType)
	{
		jalriNor.Excel.WeaponInfo equipedWeaponInfo = GameData.Instance.GetEquipedWeaponInfo(weaponType);
		GameData.Instance.WeaponInfoCalc(equipedWeaponInfo);
		return equipedWeaponInfo;
	}

	private void Start()
	{
	}

	public override void ChangeState(PlayerState fsmEnum, params object[] messageParams)
	{
		// A request for the current state, or for a state already waiting in the machine's queue,
		// is dropped, so the repeated calls from Update and ZoomCheck do not stack transitions.
		if (base.fsmMachine.CurrentEnum != fsmEnum)
		{
			if (!base.fsmMachine.waitForChangeStates.Contains(base.fsmMachine.FindState(fsmEnum)))
			{
				base.ChangeState(fsmEnum, messageParams);
			}
		}
	}

	public void UseBullet(bool use)
	{
		this.gun.isUseBullet = use;
	}

	public void UpdateAimPosition()
	{
		// Moves the player under the manager's current aim position, zeroes its local offset, and
		// resets both the transform and viewLocalEuler to that position's default angles.
		this.aimPosition = SingletonScript<PlayerAimPositionManager>.Instance.GetCurrentAimPosition();
		this._transform.parent = this.aimPosition.transform;
		this._transform.localPosition = Vector3.zero;
		this._transform.localEulerAngles = this.aimPosition.defaultLocalEulers;
		this.viewLocalEuler = this.aimPosition.defaultLocalEulers;
	}

	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		// OnDamage is matched but does nothing. GetShotInfo and GetFirePosition answer queries
		// here, and then the message also goes to the base handler.
		switchMessage.Case<int>(MessageType.OnDamage, delegate
		{
		}).Case<ShotInfo>(MessageType.GetShotInfo, delegate
		{
			try
			{
				// The ray starts at the centre of realCamera's screen. aimTrans is turned to match
				// the ray and then rotated by the recoil offset in degrees, so the shot direction
				// follows the recoil curve.
				Vector2 screenPoint = new Vector2(Screen.width / 2f, Screen.height / 2f);
				Vector2 recoilOffset = Vector2.zero;
				if (this.gun != null && this.gun.recoilOffsetCurve != null)
				{
					recoilOffset = this.gun.recoilOffsetCurve.GetXY();
				}
				Ray ray = this.realCamera.ScreenPointToRay(screenPoint);
				this.aimTrans.position = ray.origin;
				this.aimTrans.rotation = Quaternion.FromToRotation(Vector3.forward, ray.direction);
				this.aimTrans.Rotate(recoilOffset.x, recoilOffset.y, 0f);
				ray.direction = this.aimTrans.forward;
				RaycastHit hitInfo = default(RaycastHit);
				// Nav is always ignored. While an EagleEyeSkill is in the skill list, four more
				// layers are ignored, so the ray passes through them.
				int layerMask = UnityHelper.IgnoreLayers("Nav");
				EagleEyeSkill skill = this.GetSkill<EagleEyeSkill>();
				if (skill != null)
				{
					layerMask = UnityHelper.IgnoreLayers("Nav", "Item2", "Item3", "Scene1", "Scene2");
				}
				// Hits beyond 999 units count as a miss. The target is null when the hit collider
				// has no AbsItem.
				if (Physics.Raycast(ray, out hitInfo, 999f, layerMask))
				{
					AbsItem target = hitInfo.collider.gameObject.GetComponent<AbsItem>();
					ShotInfo shotInfo = new ShotInfo();
					shotInfo.target = target;
					shotInfo.raycastHit = hitInfo;
					return shotInfo;
				}
			}
			catch (Exception)
			{
			}
			// Reached on a miss or on any exception, so callers treat null as no target.
			return null;
		}).Case<Transform>(MessageType.GetFirePosition, delegate
		{
			return this.fireTrans;
		});
		base.Handle(source, switchMessage, messages);
	}

	public override IEnumerator StateEnter(AbsFSMController<PlayerState>.ControllerFSMState state)
	{
		// Each state runs the gun's coroutine step by step and forwards its yields, so the state
		// lasts as long as that gun routine.
		switch (state.enumValue)
		{
		case PlayerState.Idle:
			if (this.gun != null)
			{
				IEnumerator idleC = this.gun.IdleC(this);
				while (idleC.MoveNext())
				{
					yield return idleC.Current;
				}
			}
			break;
		case PlayerState.Aim:
			if (this.gun != null)
			{
				// Entering Aim or Reload closes the wanted display when one exists.
				if (GameManager.Instance.wanted != null)
				{
					GameManager.Instance.wanted.Hide();
				}
				IEnumerator aimC = this.gun.AimC(this);
				while (aimC.MoveNext())
				{
					yield return aimC.Current;
				}
			}
			break;
		case PlayerState.Fire:
		{
			IEnumerator useC = this.gun.UseC(this);
			while (useC.MoveNext())
			{
				yield return useC.Current;
			}
			break;
		}
		case PlayerState.Reload:
		{
			if (GameManager.Instance.wanted != null)
			{
				GameManager.Instance.wanted.Hide();
			}
			// Reload always runs at normal time scale.
			Time.timeScale = 1.0f;
			IEnumerator reloadC = this.gun.ReloadC(this);
			while (reloadC.MoveNext())
			{
				yield return reloadC.Current;
			}
			// After reloading, a sniper rifle coming from Fire or Aim goes straight to Fire. Any
			// other gun coming from Fire returns to Idle. Otherwise the previous state is
			// restored, for example Aim for a non-sniper gun.
			if (base.fsmMachine.LastEnum == PlayerState.Fire || base.fsmMachine.LastEnum == PlayerState.Aim)
			{
				if (this.gun is SniperRifle)
				{
					this.ChangeState(PlayerState.Fire);
					break;
				}
			}
			if (base.fsmMachine.LastEnum == PlayerState.Fire)
			{
				this.ChangeState(PlayerState.Idle);
				break;
			}
			this.ChangeState(base.fsmMachine.LastEnum);
			break;
		}
		}
		yield return CrFSMUtils.CR_SKIP;
	}

	public void ShowHands()
	{
		for (int i = 0; i < this.handRenderers.Count; i++)
		{
			this.handRenderers[i].enabled = true;
		}
	}

	public void HideHands()
	{
		for (int i = 0; i < this.handRenderers.Count; i++)
		{
			this.handRenderers[i].enabled = false;
		}
	}

	public override IEnumerator StateExit(AbsFSMController<PlayerState>.ControllerFSMState state)
	{
		yield return null;
	}

	public override IEnumerator StatePause(AbsFSMController<PlayerState>.ControllerFSMState state)
	{
		yield return null;
	}

	public override IEnumerator StateContinue(AbsFSMController<PlayerState>.ControllerFSMState state)
	{
		yield return null;
	}

	public virtual void StateUpdate(AbsFSMController<PlayerState>.ControllerFSMState state)
	{
	}

	private void Update()
	{
		// The stored ShotInfo is replaced only when the query returns a different, non-null
		// object. The old target gets OnUnaim before the new target gets OnAim, and a null result
		// keeps the stored info.
		ShotInfo shotInfo = this.Handle<ShotInfo>(this, MessageType.GetShotInfo);
		if (shotInfo != null && shotInfo != this.shotInfo)
		{
			if (this.shotInfo != null && this.shotInfo.target)
			{
				this.shotInfo.target.Handle(this, MessageType.OnUnaim);
			}
			if (shotInfo != null && shotInfo.target != null)
			{
				shotInfo.target.Handle(this, MessageType.OnAim);
			}
			this.shotInfo = shotInfo;
		}
		// Pressing F fires. Releasing it returns to the previous state, but only while the player
		// is still firing.
		if (Input.GetKeyDown(KeyCode.F))
		{
			this.ChangeState(PlayerState.Fire);
		}
		if (Input.GetKeyUp(KeyCode.F))
		{
			if (base.fsmMachine.CurrentEnum == PlayerState.Fire)
			{
				this.LastState();
			}
		}
		if (this.aimPosition != null)
		{
			this.ZoomUpdate();
			Vector3 localEuler = this._transform.localEulerAngles;
			localEuler.x = Clamp(localEuler.x, this.aimPosition.xRotationLimit.x, this.aimPosition.xRotationLimit.y);
			localEuler.y = Clamp(localEuler.y, this.aimPosition.yRotationLimit.x, this.aimPosition.yRotationLimit.y);
			Vector2 viewOffset = Vector2.zero;
			if (this.gun != null)
			{
				// The slow recoil curve is used while the time scale is below 1.
				viewOffset = ((!(Time.timeScale < 1.0f)) ? this.gun.recoilCurve.GetXY() : this.gun.recoilCurveSlow.GetXY());
			}
			// The aim curve is added while aiming, and while firing when the state before Fire was
			// Aim.
			if (base.fsmMachine.CurrentEnum == PlayerState.Aim || base.fsmMachine.CurrentEnum == PlayerState.Fire)
			{
				if (base.fsmMachine.LastEnum == PlayerState.Aim || base.fsmMachine.CurrentEnum == PlayerState.Aim)
				{
					viewOffset += this.gun.aimCurve.GetXY();
				}
			}
			// The final angles are rebuilt from viewLocalEuler every frame, so the offsets never
			// accumulate.
			this._transform.localEulerAngles = this.viewLocalEuler + viewOffset;
			this._transform.localPosition = this.shakeOffset;
		}
		// Several explosions before the next Update still start only one shake.
		if (this.shake)
		{
			this.shake = false;
			this.StartCoroutine(this.Shake(this._transform, 0.2f));
		}
	}

	private void FixedUpdate()
	{
		// State switching driven by zoom runs here, separately from the visual zoom blend done in
		// Update.
		this.ZoomCheck();
	}

	private void OnPinch(PinchGesture gesture)
	{
		// Only the first 0.2 seconds of a pinch change the zoom. A finger whose UI ray hits
		// anything other than the rotate-view collider cancels the change; fingers that hit
		// nothing do not.
		if (gesture.ElapsedTime < 0.2f)
		{
			bool onRotateView = true;
			for (int i = 0; i < gesture.Fingers.Count; i++)
			{
				FingerGestures.Finger finger = gesture.Fingers[i];
				Ray ray = SingletonScript<NGUIManager>.Instance.uiCamera.ScreenPointToRay(finger.Position);
				RaycastHit hitInfo = default(RaycastHit);
				if (Physics.Raycast(ray, out hitInfo))
				{
					if (!hitInfo.collider.name.Equals("playing_rotateview"))
					{
						onRotateView = false;
					}
				}
			}
			if (onRotateView)
			{
				// The zoom is changed through the slider, by three times the pinch delta.
				SingletonScript<PlayerZoom>.Instance.slider.value = this.zoom + gesture.Delta * 3f;
			}
		}
	}

	private void OnSwipe(SwipeGesture gesture)
	{
	}

	public void LookAt(Vector3 position)
	{
		// Sets viewLocalEuler so that the active camera faces position. A proxy placed at the
		// camera carries, as its child, a proxy of the camera's parent (the grandparent when
		// handAimCamera is active) and is turned with LookAt. The child proxy is then re-parented
		// under this transform's parent so its local pitch and yaw read in the same space as
		// viewLocalEuler. The angles are not clamped here.
		if (this.tmpLookAtTrans == null)
		{
			this.tmpLookAtTrans = new GameObject("tmpLookAtTrans").transform;
		}
		if (this.tmpLookAtParentTrans == null)
		{
			this.tmpLookAtParentTrans = new GameObject("tmpLookAtParentTrans").transform;
		}
		Transform cameraParentTrans = (!this.realCamera.enabled) ? this.handAimCamera.transform.parent.parent : this.realCamera.transform.parent;
		Transform cameraTrans = (!this.realCamera.enabled) ? this.handAimCamera.transform : this.realCamera.transform;
		this.tmpLookAtTrans.position = cameraTrans.position;
		this.tmpLookAtTrans.rotation = cameraTrans.rotation;
		this.tmpLookAtTrans.parent = this._transform.parent;
		this.tmpLookAtParentTrans.position = cameraParentTrans.position;
		this.tmpLookAtParentTrans.rotation = cameraParentTrans.rotation;
		this.tmpLookAtParentTrans.parent = this.tmpLookAtTrans;
		this.tmpLookAtTrans.LookAt(position);
		this.tmpLookAtParentTrans.parent = this._transform.parent;
		this.viewLocalEuler.x = this.tmpLookAtParentTrans.localEulerAngles.x;
		this.viewLocalEuler.y = this.tmpLookAtParentTrans.localEulerAngles.y;
	}

	public void RotateView(Vector2 delta)
	{
		// With a sniper rifle, the roger sound plays on the first drag only.
		if (!this.firstDrag)
		{
			if (this.gun is SniperRifle)
			{
				this.firstDrag = true;
				SingletonScript<SoundManager>.Instance.PlayEffect("roger", false);
			}
		}
		float fov = (!this.realCamera.enabled) ? this.handAimCamera.fov : this.realCamera.fov;
		// Drag speed scales with field of view: 24 degrees gives 0.967 and 2 degrees about 0.05,
		// so zoomed-in views turn more slowly.
		this.tmpDragScale = fov / 24f - 0.033f;
		delta *= this.tmpDragScale;
		// Vertical drag changes pitch with the sign inverted; horizontal drag changes yaw.
		this.viewLocalEuler.x -= delta.y;
		this.viewLocalEuler.y += delta.x;
		this.viewLocalEuler.x = this.Clamp(this.viewLocalEuler.x, this.aimPosition.xRotationLimit.x, this.aimPosition.xRotationLimit.y);
		this.viewLocalEuler.y = this.Clamp(this.viewLocalEuler.y, this.aimPosition.yRotationLimit.x, this.aimPosition.yRotationLimit.y);
	}

	public void Zoom(float value)
	{
		// The value is clamped to 0..1. The sound plays only when it moves more than 0.01 from the
		// last sounded value: from 0.5, steps to 0.505 and 0.509 are silent, while 0.512 plays and
		// becomes the new reference.
		this.zoom = Mathf.Max(0f, Mathf.Min(1f, value));
		if (Mathf.Abs(this.lastZoom - this.zoom) > 0.01f)
		{
			this.lastZoom = this.zoom;
			SingletonScript<SoundManager>.Instance.PlayEffect("zoom", false);
		}
	}

	public void ZoomUpdate()
	{
		// Each frame realCamera moves a fraction smoothDeltaTime × 5 of the remaining gap (about
		// 0.1 at 50 fps). It heads toward the zoomed-out camera, or toward the far zoom-in
		// camera's pose with a field of view interpolated from far to near by the zoom value.
		if (this.zoom <= 0.01f)
		{
			this.realCamera.transform.position = Vector3.Lerp(this.realCamera.transform.position, this.zoomOutCamera.transform.position, Time.smoothDeltaTime * this.lerpSpeed);
			this.realCamera.transform.rotation = Quaternion.Lerp(this.realCamera.transform.rotation, this.zoomOutCamera.transform.rotation, Time.smoothDeltaTime * this.lerpSpeed);
			this.realCamera.fieldOfView = Mathf.Lerp(this.realCamera.fieldOfView, this.zoomOutCamera.fieldOfView, Time.smoothDeltaTime * this.lerpSpeed);
		}
		else
		{
			float fieldOfView = Mathf.Lerp(this.zoomInFarCamera.fieldOfView, this.zoomInNearCamera.fieldOfView, this.zoom);
			this.realCamera.transform.position = Vector3.Lerp(this.realCamera.transform.position, this.zoomInFarCamera.transform.position, Time.smoothDeltaTime * this.lerpSpeed);
			this.realCamera.transform.rotation = Quaternion.Lerp(this.realCamera.transform.rotation, this.zoomInFarCamera.transform.rotation, Time.smoothDeltaTime * this.lerpSpeed);
			this.realCamera.fieldOfView = Mathf.Lerp(this.realCamera.fieldOfView, fieldOfView, Time.smoothDeltaTime * this.lerpSpeed);
		}
		// The shake offset is added after the blend, so the next frame blends from the shaken
		// position.
		this.realCamera.transform.position = this.realCamera.transform.position + this.shakeOffset;
	}

	public void ZoomCheck()
	{
		// Nothing switches while the state is None, and Fire is never interrupted. Otherwise, a
		// near-zero zoom requests Idle and any larger zoom requests Aim.
		if (base.fsmMachine.CurrentEnum != PlayerState.None)
		{
			if (this.zoom <= 0.01f)
			{
				if (base.fsmMachine.CurrentEnum != PlayerState.Idle)
				{
					if (base.fsmMachine.CurrentEnum != PlayerState.Fire)
					{
						this.ChangeState(PlayerState.Idle);
						return;
					}
				}
			}
			else
			{
				if (base.fsmMachine.CurrentEnum != PlayerState.Aim)
				{
					if (base.fsmMachine.CurrentEnum != PlayerState.Fire)
					{
						this.ChangeState(PlayerState.Aim);
						return;
					}
				}
			}
		}
	}

	public void AimCamera(bool aim, Transform trans)
	{
		// Swaps the two hand cameras and places the aim camera at trans. The follower gets a turn
		// speed of 1000 when aiming and 15 otherwise, and the off-and-on toggle reruns any
		// OnDisable and OnEnable it defines.
		this.handCamera.enabled = !aim;
		this.handAimCamera.enabled = aim;
		this.handAimCamera.transform.position = trans.position;
		this.handAimCamera.transform.rotation = trans.rotation;
		if (aim)
		{
			this.followerItem.eulerSpeed = 1000f;
			this.followerItem.enabled = false;
			this.followerItem.enabled = true;
		}
		else
		{
			this.followerItem.eulerSpeed = 15f;
			this.followerItem.enabled = false;
			this.followerItem.enabled = true;
		}
	}

	public void UseSkill<T>() where T : AbsSkill
	{
		// Uses the last skill in the list that is a T, and creates and stores a new T only when
		// none exists, so repeated calls reuse the stored instance.
		AbsSkill skill = null;
		for (int i = 0; i < this.skills.Count; i++)
		{
			AbsSkill candidate = this.skills[i];
			if (candidate is T)
			{
				skill = candidate;
			}
		}
		if (skill == null)
		{
			skill = Activator.CreateInstance<T>();
			this.skills.Add(skill);
		}
		skill.Use(this);
	}

	public T GetSkill<T>() where T : AbsSkill
	{
		// Returns the first skill that is a T, or null; GetShotInfo uses this to check for an
		// EagleEyeSkill.
		for (int i = 0; i < this.skills.Count; i++)
		{
			AbsSkill skill = this.skills[i];
			if (skill is T)
			{
				return skill as T;
			}
		}
		return null;
	}

	private float Clamp(float value, float min, float max)
	{
		// Folds an angle toward the range -180..180 with a single shift of 360 before clamping, so
		// 350 becomes -10 and fits limits such as -30..30.
		if (value >= 180f)
		{
			value -= 360f;
		}
		if (value <= -180f)
		{
			value += 360f;
		}
		return Mathf.Clamp(value, min, max);
	}

	public IEnumerator Shake(Transform trans, float shakeTime)
	{
		// The offset direction is random each frame, and its size grows with elapsed time. For 0.2
		// seconds at 0.05 per frame it is about 0, 0.25, 0.5 and 0.75 of shakeAmount, then it
		// resets to zero.
		float progress = 0f;
		float initShake = shakeTime;
		while (shakeTime > 0f)
		{
			Vector3 dir = UnityEngine.Random.onUnitSphere;
			progress = (initShake - shakeTime) / initShake;
			this.shakeOffset = dir * progress * this.shakeAmount;
			shakeTime -= Time.deltaTime;
			yield return null;
		}
		this.shakeOffset = Vector3.zero;
		yield break;
	}

	public override void AnimCrossFade(string name, float fadeLength = 0.1f, float speed = 1f)
	{
		base.AnimCrossFade(name, fadeLength, speed);
	}

	public float GetAimDistance()
	{
		// Distance to the last aimed target, or 1000 when there is none.
		if (this.shotInfo != null)
		{
			if (this.shotInfo.target != null)
			{
				return Vector3.Distance(this._transform.position, this.shotInfo.target._transform.position);
			}
		}
		return 1000f;
	}
}
