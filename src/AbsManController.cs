/*
 * Drives a spawned human NPC in a sniper scene through a state machine keyed by ManState. WakeUp
 * starts a coroutine that builds the FSM, starts MainLoopC, then after short random delays calls
 * Init to load clothing, props and stats and Combine to merge the skinned meshes. AI triggers and
 * other code enter states through ChangeState, InterruptState or ResetState, and StateEnter plays
 * the matching animation, navigation, shooting or scripted action. Incoming messages such as
 * damage, hits and aiming arrive through Handle, and a lethal hit resets the machine to Dead. Once
 * Dead is current or queued, later state changes are ignored.
 */
using System;
using System.Collections;
using org.critterai.nav;
using org.critterai.nav.u3d;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.FSM;
using jalriNor.Legion;
using jalriNor.Legion.Routers.Common;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;
using jalriNor.Unity;
using Logger = jalriNor.Devs.Logger;

/// <summary>
/// Abstract base for man-type spawn items, typed to ManState so that fsmMachine, CurrentEnum and
/// the queued states all use that enum.
/// </summary>
public abstract class AbsManController : AbsSpawnController<ManState>
{
	/// <summary>
	/// Hit reactions; Awake turns these into upper-body overlay clips, and OnHit plays one chosen
	/// by random index.
	/// </summary>
	public static string[] hitAnims = new string[]{"npc_M_hit_chest_back","npc_M_hit_chest_front","npc_M_hit_head_back","npc_M_hit_head_front","npc_M_hit_shoulder_left","npc_M_hit_shoulder_right"};
	/// <summary>
	/// Death clips used when Dead is entered with no animation name, or with the placeholder name
	/// in sDeadAnim.
	/// </summary>
	public static string[] deadAnims = new string[]{"npc_M_dead_01","npc_M_dead_back","npc_M_dead_front","npc_M_dead_left","npc_M_dead_right","npc_M_dead_kneel_01"};
	public static string[] idleAnims = new string[]{"npc_M_idle_activity_01","npc_M_idle_clean_01","npc_M_idle_yawn_01"};
	public static string[] shockRunAnims = new string[]{"npc_M_run_shock_01","npc_M_run_shock_02"};
	/// <summary>
	/// Placeholder animation name that means "pick a random death clip" rather than naming a real
	/// clip.
	/// </summary>
	private static string sDeadAnim = "Dead";

	public Transform headTrans;
	public Transform leftHandTrans;
	public Transform rightHandTrans;
	public Transform spin1Trans;
	public CombineSkinnedMesh combineSkinnedMesh;
	public NormalAgent normalAgent;

	/// <summary>
	/// Muzzle point for shots and tracers, taken from the loaded prop's first grandchild; it is
	/// only replaced when a newly loaded prop has one.
	/// </summary>
	public Transform fireTrans = null;
	/// <summary>
	/// Effect and sound names are chosen in LoadProp from the prop's name.
	/// </summary>
	public string fireEffectName = null;
	public string fireSoundName = null;

	public MeshRenderer shadowMeshRenderer;
	/// <summary>
	/// Set on the first Init call so that decor, props and stats are only loaded once per instance.
	/// </summary>
	public bool inited = false;

	public GameObject propGo;
	/// <summary>
	/// Position captured at ReachedGoal and read again by the delayed check in OnAgentNavEvent.
	/// </summary>
	private Vector3 goalReachedPosition;

	/// <summary>
	/// Each hit clip is limited to spin1Trans and its children and moved to layer 100, so it plays
	/// over the lower-layer walk, idle or fire clips instead of replacing them.
	/// </summary>
	public override void Awake(){
		base.Awake();
		if(_animation != null){
			foreach(string hitAnim in hitAnims){
				_animation[hitAnim].AddMixingTransform(spin1Trans);
				_animation[hitAnim].layer = 100;
			}
		}
	}

	/// <summary>
	/// Activates the object before starting WakeUpC; the coroutine runs on Handler.Instance.
	/// </summary>
	public override void WakeUp()
	{
		base.WakeUp();
		gameObject.SetActive(true);
		Handler.Instance.StartCoroutine(WakeUpC());
	}

	/// <summary>
	/// Waits one frame first, then gives every animation state a shared random speed between 0.9
	/// and 1.1, so men using the same clips do not move in step.
	/// </summary>
	public IEnumerator WakeUpC(){
		yield return null;
		float speed = UnityEngine.Random.Range(0.9f,1.1f);
		foreach(AnimationState animationState in _animation){
			animationState.speed = speed;
		}
		// The agent stays off until a move state enables it.
		normalAgent.enabled = false;
		fsmMachine = new ControllerFSMMachine(this);
		// MainLoopC is started by name, so Unity can later stop it by that name.
		StartCoroutine("MainLoopC");

		// The random 0.1–0.3 s pauses spread the Init and Combine work of many men waking together
		// across different frames.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));
		Init();
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,0.3f));
		Combine();
		yield return null;
	}

	/// <summary>
	/// Heavy setup runs only once and is guarded by inited, but the nav-event hookup below runs on
	/// every call unless runInMissionBuilder is true.
	/// </summary>
	public void Init(bool runInMissionBuilder = false){
		if(!inited){
			inited = true;
			// The man is moved to the world origin while decor is instantiated and parented, and
			// the saved position is restored afterwards.
			Vector3 savedPosition = transform.position;
			transform.position = Vector3.zero;
			// Decor only loads when the character record is found; a null record skips every
			// LoadDecor call and the prop.
			if(!string.IsNullOrEmpty(spawnInfo.character_id)){
				characterInfo = GameData.Instance.GetCharacterInfo(spawnInfo.ID, spawnInfo.character_id);
				if(characterInfo != null){
					LoadDecor(characterInfo.hat);
					LoadDecor(characterInfo.clothes_in);
					LoadDecor(characterInfo.clothes_out);
					LoadDecor(characterInfo.pants_in);
					LoadDecor(characterInfo.pants_out);
					LoadDecor(characterInfo.shoes);
					LoadDecor(characterInfo.hair);
					LoadDecor(characterInfo.beard);
					LoadDecor(characterInfo.head);
					LoadDecor(characterInfo.hand);
					LoadDecor(characterInfo.accessory);
					LoadDecor(characterInfo.item);
					LoadProp(spawnInfo.prop);
				}
			}

			// Copies stats from the shared PropertyInfo into this man's own propertyInfo, and
			// starts currentHp at full hp.
			if(!string.IsNullOrEmpty(spawnInfo.property_id)){
				PropertyInfo propInfo = GameData.Instance.GetPropertyInfo(spawnInfo.property_id);
				propertyInfo.ID = propInfo.ID;
				propertyInfo.hp = propInfo.hp;
				propertyInfo.currentHp = propInfo.hp;
				propertyInfo.attack = propInfo.attack;
				propertyInfo.rage = propInfo.rage;
			}
			transform.position = savedPosition;

			// One second later, if this man is the mission target and the player's EagleEye skill
			// is active, he gets the EagleEye shader with a red rim, which OnAim and OnUnaim later
			// turn green and red.
			Handler.Instance.HandleDelay(()=>{
				if(spawnInfo.tag.Equals(SpawnInfo.TAG_TARGET) && GameManager.Instance.playerController.GetSkill<EagleEyeSkill>() != null && GameManager.Instance.playerController.GetSkill<EagleEyeSkill>().IsUsed()){
					SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
					skinnedMeshRenderer.material.shader = Shader.Find(EagleEyeSkill.EAGLEEYE_SHADER);
					skinnedMeshRenderer.material.SetColor("_RimColor", Color.red);
				}
			}, 1f);
		}

		if(!runInMissionBuilder){
			// Nav events are only needed by the move states, so the handler is attached only when
			// the man has no parentPath and his AI triggers include RunTo, Walk or SneakTo.
			if(normalAgent != null && string.IsNullOrEmpty(parentPath)){
				if(spawnInfo.ai_triggers.Contains("RunTo") || spawnInfo.ai_triggers.Contains("Walk") || spawnInfo.ai_triggers.Contains("SneakTo")){
					try{
						normalAgent.OnNavEvent += OnAgentNavEvent;
					}catch(Exception){
					}
				}
			}
		}
	}

	public void Combine(){
		if(combineSkinnedMesh != null){
			combineSkinnedMesh.Combine();
		}
	}

	/// <summary>
	/// Loads one clothing piece from the Character resource folder and parents it under this man;
	/// an empty path is skipped, and load errors are logged rather than thrown.
	/// </summary>
	private void LoadDecor(string path){
		try{
			if(string.IsNullOrEmpty(path)){
				return;
			}
			path = "Character/" + path;
			GameObject gameObject = ResourcesProvider.Instantiate<GameObject>(path);
			gameObject.transform.parent = transform;
		}catch(Exception e){
			Logger.D(e);
		}
	}

	/// <summary>
	/// Replaces the held prop. For example "pistol_01" becomes "Character/clothing_pistol_01".
	/// Cigarette props are skipped on low-end devices.
	/// </summary>
	private void LoadProp(string path){
		DestroyProp();
		try{
			if(string.IsNullOrEmpty(path) || (!SysInfoManager.IsSysLevelHighOrMid && path.Contains("cigarette"))){
				return;
			}
			if(!path.Contains("clothing_")){
				path = "clothing_" + path;
			}
			path = "Character/" + path;
			propGo = ResourcesProvider.Instantiate<GameObject>(path);
			// Props whose path mentions head or hat attach to the head bone, and all others go in
			// the right hand, zeroed to the bone's local origin.
			propGo.transform.parent = (path.Contains("head") || path.Contains("hat") || path.Contains("headset")) ? headTrans : rightHandTrans;
			propGo.transform.localPosition = Vector3.zero;
			propGo.transform.localEulerAngles = Vector3.zero;
			if(propGo.transform.childCount > 0 && propGo.transform.GetChild(0).childCount > 0){
				fireTrans = propGo.transform.GetChild(0).GetChild(0);
			}
			// The effect is the same for every weapon; only the sound changes, chosen from the
			// instantiated object's name: pistol, sniper, or assault as the fallback.
			if(propGo.name.Contains("pistol")){
				fireEffectName = "gunfire_01";
				fireSoundName = "pistol_shoot_npc";
			}else if(propGo.name.Contains("sniper")){
				fireEffectName = "gunfire_01";
				fireSoundName = "sniper_shoot_npc";
			}else{
				fireEffectName = "gunfire_01";
				fireSoundName = "assault_fire_npc";
			}
		}catch(Exception e){
			Logger.D(e);
		}
	}

	private void DestroyProp(){
		if(propGo != null){
			Destroy(propGo);
		}
	}

	/// <summary>
	/// Dead counts as soon as a Dead change is waiting in the queue, not only after it becomes
	/// current, so a shot that queues Dead blocks any other state from starting in the same frame.
	/// </summary>
	public bool IsDead()
	{
		if(fsmMachine != null){
			if(fsmMachine.CurrentEnum == ManState.Dead){
				return true;
			}
			for (int i = 0; i < fsmMachine.waitForChangeStates.Count; i++) {
				if(fsmMachine.waitForChangeStates.ToArray()[i].enumValue == ManState.Dead){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The three state-change overrides do nothing once the man is dead. Otherwise they pass the
	/// request on and then send this man an event named "E_" plus the state, such as "E_RunTo", so
	/// his own AI triggers can react to it.
	/// </summary>
	public override void ChangeState(ManState fsmEnum, params object[] messageParams)
	{
		if(!IsDead()){
			base.ChangeState(fsmEnum, messageParams);
			Handle(this, MessageType.OnEventTrigger, "E_" + fsmEnum.ToString());
		}
	}

	public override void InterruptState(ManState fsmEnum, params object[] messageParams)
	{
		if(!IsDead()){
			base.InterruptState(fsmEnum, messageParams);
			Handle(this, MessageType.OnEventTrigger, "E_" + fsmEnum.ToString());
		}
	}

	public override void ResetState(ManState fsmEnum, params object[] messageParams)
	{
		if(!IsDead()){
			base.ResetState(fsmEnum, messageParams);
			Handle(this, MessageType.OnEventTrigger, "E_" + fsmEnum.ToString());
		}
	}

	/// <summary>
	/// Splits the trigger action at ':'. For example, "RunTo:door_1" resets to RunTo with "door_1".
	/// An action with no colon passes itself as the parameter. Any action containing "A_" plays as
	/// an animation. An unknown name is logged and falls back to WalkTo. Triggered is skipped when
	/// anything throws, because the outer catch swallows the error.
	/// </summary>
	public override void OnAITrigger(SpawnInfo.AbsAITrigger aiTrigger)
	{
		try{
			base.OnAITrigger(aiTrigger);
			string[] aiActions = aiTrigger.aiAction.Split(':');
			string action = aiActions[0];
			string actionSecond = (aiActions.Length > 1) ? aiActions[1] : aiActions[0];
			if(action.Contains("A_")){
				ResetState(ManState.PlayAnimation, action);
			}else{
				ManState manState = ManState.WalkTo;
				try{
					manState = (ManState)Enum.Parse(typeof(ManState), action);
				}catch(Exception e){
					Logger.E(e);
				}
				ResetState(manState, actionSecond);
			}
			aiTrigger.Triggered();
		}catch(Exception){
		}
	}

	/// <summary>
	/// Runs as the FSM's enter coroutine. The whole switch is skipped when the previous state was
	/// Dead. Several branches loop until another change or interrupt is queued, then fall through
	/// to the final skip yield.
	/// </summary>
	public override System.Collections.IEnumerator StateEnter (ControllerFSMState state)
	{
		if(fsmMachine.LastEnum != ManState.Dead){
			switch(state.enumValue){
			case ManState.Dead:
				DoodleLegion.Instance.EventPost(new NpcWarningEvent(spawnInfo.ID, string.Empty, false));
				// Blood plays only when an explicit death animation was passed, as one message
				// parameter, and the blood setting is on.
				if(state.messageParams.Length == 1 && GameManager.Instance.setting_blood){
					EffectManager.Instance.Play("FX_Bloodshot_01", headTrans.position, Vector3.zero, null , 1);
				}
				string deadAnim = state.messageParams.Length == 1 ? (string)state.messageParams[0] : deadAnims[UnityEngine.Random.Range(0, deadAnims.Length - 1)];
				if(string.IsNullOrEmpty(deadAnim) || sDeadAnim.Equals(deadAnim)){
					deadAnim = deadAnims[UnityEngine.Random.Range(0, deadAnims.Length - 1)];
				}
				// Names go through GetAnimName; for example, "A_M_dead_front" becomes
				// "npc_M_dead_front".
				deadAnim = GetAnimName(deadAnim);
				CrossFade(deadAnim, 0.3f);
				normalAgent.enabled = false;
				shadowMeshRenderer.enabled = false;
				// The parent spawn item is told its child died.
				if(parentItem != null){
					parentItem.Handle(this, MessageType.OnChildDead);
				}
				// Kill statistics are written 0.1 s later. The group counter key uses the part of
				// group_id before the first dot, so group_id "3.2" increments "group_3_killed".
				Handler.Instance.HandleDelay(()=>{
					if(!string.IsNullOrEmpty(spawnInfo.tag)){
						GameContext.Instance.SetKv<string>(GameContext.TMP_TAG, spawnInfo.tag);
					}
					GameContext.Instance.killed_id = spawnInfo.ID;
					GameContext.Instance.og_kill_count++;
					if(spawnInfo.tag.Equals(SpawnInfo.TAG_TARGET)){
						GameContext.Instance.og_kill_target_count++;
					}
					string key = string.Format("group_{0}_killed",spawnInfo.group_id.Split('.')[0]);
					GameContext.Instance.SetKv(key, GameContext.Instance.GetKv<int>(key) + 1);
					GameContext.Instance.st_enemy_killed_total++;
				}, 0.1f);
				// Disabling the component makes Handle ignore every later damage, hit or aim
				// message.
				enabled = false;
				break;
			case ManState.Idle:
				normalAgent.enabled = false;
				// Alternates a chosen idle clip with the base idle, waiting 1 to 10 s between
				// them, until a new state is queued.
				while(fsmMachine.waitForChangeStates.Count == 0 && fsmMachine.waitForInterruptStates.Count == 0){
					string idleAnim = state.messageParams.Length == 1 ? (string)state.messageParams[0] : idleAnims[UnityEngine.Random.Range(0, idleAnims.Length - 1)];
					if(string.IsNullOrEmpty(idleAnim) || "Idle".Equals(idleAnim)){
						idleAnim = idleAnims[UnityEngine.Random.Range(0, idleAnims.Length - 1)];
					}else if(string.IsNullOrEmpty(idleAnim)){
						idleAnim = "npc_M_idle_01";
					}
					CrossFade(idleAnim, 0.3f);
					yield return new WaitForSeconds(AnimLength(idleAnim));
					CrossFade("npc_M_idle_01", 0.3f);
					yield return new WaitForSeconds(UnityEngine.Random.Range(1, 10f));
				}
				break;
			case ManState.Talk:
				normalAgent.enabled = false;
				CrossFade("npc_M_talk_01", 0.3f);
				break;
			// The parameter is "position" or "position/animation". For example, "door_1/run_02"
			// moves to the scene point named door_1 and plays npc_run_02. The agent group number
			// differs per move state: 0 walk, 1 run and shock run, 3 sneak.
			case ManState.WalkTo:
				normalAgent.ChangeGroup(0);
				normalAgent.enabled = true;
				string positionName = (string)state.messageParams[0];
				string animName = "npc_M_walk_01";
				if(positionName.Contains("/")){
					string[] strs = positionName.Split('/');
					positionName = strs[0];
					animName = strs[1];
				}
				animName = GetAnimName(animName);
				CrossFade(animName, 0.3f);
				Vector3 position = SceneMapDistrict.Instance.GetPosition(positionName);
				NavmeshPoint pt = normalAgent.GetNearestPoint(position);
				// When the nearest navmesh point lies within 0.05 of the world origin, the raw
				// scene position is used as the target instead of the snapped point.
				if(Vector3.Distance(Vector3.zero, pt.point) < 0.05f){
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = position;
				}else{
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = pt.point;	
				}
				break;
			case ManState.RunTo:
				normalAgent.ChangeGroup(1);
				normalAgent.enabled = true;
				string positionName1 = (string)state.messageParams[0];
				string animName1 = "npc_M_run_01";
				if(positionName1.Contains("/")){
					string[] strs = positionName1.Split('/');
					positionName1 = strs[0];
					animName1 = strs[1];
				}
				animName1 = GetAnimName(animName1);
				CrossFade(animName1, 0.3f);
				Vector3 position1 = SceneMapDistrict.Instance.GetPosition(positionName1);
				NavmeshPoint pt1 = normalAgent.GetNearestPoint(position1);
				if(Vector3.Distance(Vector3.zero, pt1.point) < 0.05f){
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = position1;
				}else{
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = pt1.point;	
				}
				break;
			case ManState.ShockRunTo:
				normalAgent.ChangeGroup(1);
				normalAgent.enabled = true;
				string shockPositionName = (string)state.messageParams[0];
				string shockAnimName = shockRunAnims[UnityEngine.Random.Range(0, shockRunAnims.Length - 1)];
				if(shockPositionName.Contains("/")){
					string[] strs = shockPositionName.Split('/');
					shockPositionName = strs[0];
					shockAnimName = strs[1];
				}
				shockAnimName = GetAnimName(shockAnimName);
				CrossFade(shockAnimName, 0.3f);
				Vector3 shockPosition = SceneMapDistrict.Instance.GetPosition(shockPositionName);
				NavmeshPoint shockPoint = normalAgent.GetNearestPoint(shockPosition);
				if(Vector3.Distance(Vector3.zero, shockPoint.point) < 0.05f){
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = shockPosition;
				}else{
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = shockPoint.point;	
				}
				break;
			case ManState.SneakTo:
				normalAgent.ChangeGroup(3);
				normalAgent.enabled = true;
				string positionName2 = (string)state.messageParams[0];
				string animName2 = "npc_M_knife walk_01";
				if(positionName2.Contains("/")){
					string[] strs = positionName2.Split('/');
					positionName2 = strs[0];
					animName2 = strs[1];
				}
				animName2 = GetAnimName(animName2);
				CrossFade(animName2, 0.3f);
				Vector3 position2 = SceneMapDistrict.Instance.GetPosition(positionName2);
				NavmeshPoint pt2 = normalAgent.GetNearestPoint(position2);
				if(Vector3.Distance(Vector3.zero, pt2.point) < 0.05f){
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = position2;
				}else{
					normalAgent.lastTargetPositionTmp = new Vector3(0, 1000, 0);
					normalAgent.targetPosition = pt2.point;	
				}
				break;
			case ManState.RotateTo:
				// The parameter is a whole number of degrees, and only the yaw is replaced.
				int eulerY = int.Parse((string)state.messageParams[0]);
				Vector3 euler = transform.eulerAngles;
				euler.y = eulerY;
				transform.eulerAngles = euler;
				break;
			case ManState.Kill:
				// Kills another spawn item by id by sending it 999999 damage.
				string killId = (string)state.messageParams[0];
				AbsSpawnItem killItem = SpawnManager.Instance.GetSpawnItem(killId);
				if(killItem != null){
					killItem.Handle(this, MessageType.OnDamage, 999999);
				}
				break;
			// The parameter must be "attack/hide", because anims[1] is read. Shooting only starts
			// if an enemy of this man's group exists, and only after a 2 s wait in the hide pose.
			case ManState.Attack:
				DoodleLegion.Instance.EventPost(new NpcWarningEvent(spawnInfo.ID, "Your are under attack!", true));
				normalAgent.enabled = false;
				string[] anims = ((string)state.messageParams[0]).Split('/');
				string attackAnimName = anims[0];
				attackAnimName = GetAnimName(attackAnimName);
				string hideAnimName = anims[1];
				hideAnimName = GetAnimName(hideAnimName);
				CrossFade(hideAnimName, 0.3f);
				AbsItem target = SpawnManager.Instance.GetEnemy(group);
				if(target != null){
					yield return new WaitForSeconds(2f);
					while(fsmMachine.waitForChangeStates.Count == 0 && fsmMachine.waitForInterruptStates.Count == 0){
						// Each cycle scales with rage. For example, with rage 0.3 and ignoring the
						// random terms, standTime = 0.999 + 2.66 = 3.659 s and hideTime = 9 −
						// 3.659 = 5.341 s. fireCount = (int)(3.659 × 0.3 × 3) = 3, so shots are
						// about 1.22 s apart. With rage 0, fireCount is 0 and no shots are fired.
						float standTime = 3.33f * propertyInfo.rage + 2.66f + UnityEngine.Random.Range(-propertyInfo.rage, propertyInfo.rage);
						float hideTime = 9 - standTime + UnityEngine.Random.Range(-propertyInfo.rage, propertyInfo.rage);
						CrossFade(attackAnimName, 0.3f);
						yield return new WaitForSeconds(AnimLength(attackAnimName));
						int fireCount = (int)(standTime * propertyInfo.rage * 3);
						int currentFireCount = 0;
						while(currentFireCount < fireCount){
							// Turns to face the target on the horizontal plane only, then deals
							// propertyInfo.attack damage per shot along with the muzzle effect,
							// sound and tracer.
							Vector3 lookPosition = target.transform.position;
							lookPosition.y = _transform.position.y;
							transform.LookAt(lookPosition);
							yield return null;
							currentFireCount++;
							target.Handle(this, MessageType.OnDamage, propertyInfo.attack);
							EffectManager.Instance.Play(fireEffectName, fireTrans.position, fireTrans.eulerAngles, fireTrans , 0.1f);
							SoundManager.Instance.PlayEffect(fireSoundName, false);
							Play(attackAnimName, true);
							StartCoroutine(TrajectoryC(target.transform.position));
							yield return new WaitForSeconds(standTime / fireCount);
						}
						// The hide pause happens only when the hide clip differs from the attack
						// clip.
						if(!hideAnimName.Equals(attackAnimName)){
							CrossFade(hideAnimName, 0.3f);
							yield return new WaitForSeconds(hideTime);
						}
					}
				}
				break;
			// Fires one visual-only shot; the tracer aims 100 units along the muzzle's forward
			// axis and no damage is dealt.
			case ManState.FireOnce:
				normalAgent.enabled = false;
				string[] anims0 = ((string)state.messageParams[0]).Split('/');
				string attackAnimName0 = anims0[0];
				attackAnimName0 = GetAnimName(attackAnimName0);
				EffectManager.Instance.Play(fireEffectName, fireTrans.position, fireTrans.eulerAngles, fireTrans, 0.1f);
				SoundManager.Instance.PlayEffect(fireSoundName, false);
				Play(attackAnimName0, true);
				StartCoroutine(TrajectoryC(fireTrans.position + (fireTrans.rotation * new Vector3(0, 0, 100))));
				break;
			// Scripted rocket kill: the projectile flies for 0.5 s, the explosion appears one unit
			// in front of the enemy at 0.5 s, and the mission is lost at 0.6 s. Meanwhile the
			// player's view turns to a point 1.5 above this man's origin.
			case ManState.Rpg:
				normalAgent.enabled = false;
				string[] animsRpg = ((string)state.messageParams[0]).Split('/');
				string attackAnimNameRpg = animsRpg[0];
				attackAnimNameRpg = GetAnimName(attackAnimNameRpg);
				SoundManager.Instance.PlayEffect(fireSoundName, false);
				Play(attackAnimNameRpg, true);
				AbsItem rpgTarget = SpawnManager.Instance.GetEnemy(group);
				StartCoroutine(RpgC(rpgTarget, 0.5f));
				Handler.Instance.HandleDelay(()=>{
					EffectManager.Instance.Play("FX_Explosion_01", rpgTarget.transform.position + rpgTarget.transform.rotation * new Vector3(0, 0, 1), Vector3.zero , null , 1);
				}, 0.5f);
				Handler.Instance.HandleDelay(()=>{
					GameManager.Instance.OnLose(string.Empty, null);
				}, 0.6f);
				Vector3 lookAtPosition = _transform.position;
				lookAtPosition.y += 1.5f;
				GameManager.Instance.playerController.LookAt(lookAtPosition);
				break;
			// Same stand-and-hide cycle as Attack, but with no target and no damage; the tracers
			// shoot straight ahead. If the parameter has no '/', the hide clip equals the attack
			// clip, so both the initial 2 s wait and the hide pauses are skipped.
			case ManState.Fire:
				normalAgent.enabled = false;
				string[] anims1 = ((string)state.messageParams[0]).Split('/');
				string attackAnimName1 = anims1[0];
				attackAnimName1 = GetAnimName(attackAnimName1);
				string hideAnimName1 = anims1.Length == 1 ? anims1[0] : anims1[1];
				hideAnimName1 = GetAnimName(hideAnimName1);
				if(!hideAnimName1.Equals(attackAnimName1)){
					CrossFade(hideAnimName1, 0.3f);
					yield return new WaitForSeconds(2);
				}
				while(fsmMachine.waitForChangeStates.Count == 0 && fsmMachine.waitForInterruptStates.Count == 0){
					float standTime = 3.33f * propertyInfo.rage + 2.66f + UnityEngine.Random.Range(-propertyInfo.rage, propertyInfo.rage);
					float hideTime = 9 - standTime + UnityEngine.Random.Range(-propertyInfo.rage, propertyInfo.rage);
					CrossFade(attackAnimName1, 0.3f);
					yield return new WaitForSeconds(AnimLength(attackAnimName1));
					int fireCount = (int)(standTime * propertyInfo.rage * 3);
					int currentFireCount = 0;
					while(currentFireCount < fireCount){
						currentFireCount++;
						EffectManager.Instance.Play(fireEffectName, fireTrans.position, fireTrans.eulerAngles, fireTrans , 0.1f);
						SoundManager.Instance.PlayEffect(fireSoundName, false);
						Play(attackAnimName1, true);
						StartCoroutine(TrajectoryC(fireTrans.position + (fireTrans.rotation * new Vector3(0, 0, 100))));
						yield return new WaitForSeconds(standTime / fireCount);
					}
					if(!hideAnimName1.Equals(attackAnimName1)){
						CrossFade(hideAnimName1, 0.3f);
						yield return new WaitForSeconds(hideTime);
					}
				}
				break;
			case ManState.HideAndFire:
				string hideAndfireAnimName = (string)state.messageParams[0];
				hideAndfireAnimName = GetAnimName(hideAndfireAnimName);
				CrossFade(hideAndfireAnimName, 0.3f);
				break;
			case ManState.SendEvent:
				// The parameter is "itemId*eventName", and the named spawn item receives eventName
				// as an event trigger.
				string events = (string)state.messageParams[0];
				string[] eventStrs = events.Split('*');
				AbsSpawnItem eventItem = SpawnManager.Instance.GetSpawnItem(eventStrs[0]);
				eventItem.Handle(this, MessageType.OnEventTrigger, eventStrs[1]);
				break;
			case ManState.PlayAnimation:
				normalAgent.enabled = false;
				string playAnimName = (string)state.messageParams[0];
				playAnimName = GetAnimName(playAnimName);
				CrossFade(playAnimName, 0.3f);
				break;
			case ManState.PlaySound:
				string soundName = (string)state.messageParams[0];
				SoundManager.Instance.PlayEffect(soundName, false);
				break;
			case ManState.LoadProp:
				string propName = (string)state.messageParams[0];
				LoadProp(propName);
				break;
			case ManState.DestroyProp:
				DestroyProp();
				break;
			// Scripted player kill: plays the kill clip, turns the player toward this man, hides
			// the player's hands and gun, fires a tracer at the enemy if a muzzle exists, and
			// triggers the mission loss 0.1 s later.
			case ManState.KillerPlayer:

				string killAnimName = (string)state.messageParams[0];
				killAnimName = GetAnimName(killAnimName);
				CrossFade(killAnimName, 0.3f);
				Vector3 lookAtPosition1 = _transform.position;
				lookAtPosition1.y += 1.5f;
				InputPlayerController inputPlayerController = GameManager.Instance.playerController;
				inputPlayerController.LookAt(lookAtPosition1);
				inputPlayerController.HideHands();
				inputPlayerController.gun.Hide();
				AbsItem target1 = SpawnManager.Instance.GetEnemy(group);
				if(fireTrans != null){
					EffectManager.Instance.Play(fireEffectName, fireTrans.position, fireTrans.eulerAngles, fireTrans , 0.1f);
					SoundManager.Instance.PlayEffect(fireSoundName, false);
					StartCoroutine(TrajectoryC(target1.transform.position));
				}
				Handler.Instance.HandleDelay(()=>{
					GameManager.Instance.OnLose(string.Empty, null);
				}, 0.1f);
				break;
			case ManState.SuicideBomb:
				SoundManager.Instance.PlayEffect("explode", false);
				EffectManager.Instance.Play("FX_Explosion_01", _transform.position, Vector3.zero , null , 1);
				DoodleLegion.Instance.EventPost(this);
				// After 0.1 s, every AbsItem whose collider lies within 5 units gets 999999 damage
				// and then a notify message.
				Handler.Instance.HandleDelay(()=>{
					Collider[] colliders = Physics.OverlapSphere(_transform.position, 5);
					for (int i = 0; i < colliders.Length; i++) {
						AbsItem item = colliders[i].gameObject.GetComponent<AbsItem>();
						if(item != null){
							item.Handle(this, MessageType.OnDamage , 999999);
							item.Handle(this, MessageType.OnNotify);
						}
					}
				}, 0.1f, false);
				enabled = false;
				gameObject.SetActiveRecursively(false);
				break;
			case ManState.ShowWarning:
				string content = (string)state.messageParams[0];
				DoodleLegion.Instance.EventPost(new NpcWarningEvent(spawnInfo.ID, content, true));
				break;
			case ManState.Disappear:
				enabled = false;
				gameObject.SetActiveRecursively(false);
				break;
			}
		}
		yield return CrFSMUtils.CR_SKIP;
	}

	/// <summary>
	/// Takes a pooled tracer, places it at the muzzle and aims it at the target jittered by up to 1
	/// unit on each axis, then releases it back to the pool after 3 s.
	/// </summary>
	private IEnumerator TrajectoryC(Vector3 position){
		GameObjectRecycle.GoRecycleItem goRecycleItem = EffectManager.Instance.GetEffect("bullettail_01");
		if(goRecycleItem != null){
			goRecycleItem.go.SetActiveRecursively(true);
			goRecycleItem.go.transform.position = fireTrans.position;
			goRecycleItem.go.transform.LookAt(position + new Vector3(UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f),UnityEngine.Random.Range(-1f,1f)));
			yield return new WaitForSeconds(3);
			if(goRecycleItem != null){
				goRecycleItem.Release();
			}
		}
	}

	/// <summary>
	/// Flies the RPG warhead under the prop from the muzzle to the target over the given time,
	/// using linear interpolation on elapsed time. It re-aims every frame in case the target moves,
	/// and drags the smoke effect along with it.
	/// </summary>
	private IEnumerator RpgC(AbsItem target, float time){
		GameObjectRecycle.GoRecycleItem goRecycleItem = EffectManager.Instance.GetEffect("FX_Smoke_RPG");
		Transform rpgTrans = propGo.transform.Find("clothing_RPG_01/WP_RPG_01B");
		float totalTime = time;
		float currentTime = 0;
		if(goRecycleItem != null && rpgTrans != null){
			goRecycleItem.go.SetActiveRecursively(true);
			goRecycleItem.go.transform.parent = rpgTrans.GetChild(0);
			goRecycleItem.go.transform.localPosition = Vector3.zero;
			Vector3 initPosition = fireTrans.position;
			while(totalTime > currentTime){
				rpgTrans.LookAt(target.transform.position);
				rpgTrans.position = Vector3.Lerp(initPosition, target.transform.position, currentTime / totalTime);
				currentTime += Time.deltaTime;
				yield return null;
			}
			if(goRecycleItem != null){
				goRecycleItem.Release();
			}
		}
	}

	/// <summary>
	/// Removes every "A_" and adds the "npc_" prefix when it is missing, so "A_M_talk_01" and
	/// "npc_M_talk_01" both become "npc_M_talk_01".
	/// </summary>
	public string GetAnimName(string playAnimName){
		playAnimName = playAnimName.Replace("A_", string.Empty);
		if(!playAnimName.Contains("npc_")){
			playAnimName = "npc_" + playAnimName;
		}
		return playAnimName;
	}


	/// <summary>
	/// Message cases run only while the component is enabled, which is false after death; the base
	/// handler always runs afterwards.
	/// </summary>
	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		if(enabled){
			switchMessage
				.Case<int, SWValue<bool>>(MessageType.IsLastShot, attack => new SWValue<bool>(propertyInfo.currentHp <= attack))
					.Case<int>(MessageType.OnDamage, attack=>{
						// Damage below zero hp resets the machine to Dead. The body's shader is
						// then swapped to Mobile/Diffuse, which removes any EagleEye rim.
						propertyInfo.currentHp -= attack;
						if(propertyInfo.currentHp <= 0){
							ResetState(ManState.Dead);
							SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
							skinnedMeshRenderer.material.shader = Shader.Find("Mobile/Diffuse");
						}
					})
						.Case(MessageType.OnExplode, ()=>{
							GameContext.Instance.st_explode_killed++;
						})
						.Case<Vector3, Vector3>(MessageType.OnHit, (position, normal)=>{
							try{
								if(GameContext.Instance.setting_blood){
									EffectManager.Instance.Play("FX_Bloodshot_01", position, Vector3.zero , null , 1);
								}
								SoundManager.Instance.PlayEffect("hit_man", false);
								// Plays a hit clip chosen by random index, not crossfaded, on the
								// overlay layer set up in Awake; errors in this reaction are
								// swallowed.
								Play(hitAnims[UnityEngine.Random.Range(0, hitAnims.Length - 1)], false);
							}catch(Exception ){
							}
						})
						.Case(MessageType.OnNotify, () => {
							spawnInfo.Notify();
						})
						.Case(MessageType.OnAim, ()=>{
							// Rim colour only changes while the EagleEye shader is applied: green
							// while aimed at, red otherwise.
							if(enabled){
								SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
								if(skinnedMeshRenderer != null && skinnedMeshRenderer.material.shader.name.Equals(EagleEyeSkill.EAGLEEYE_SHADER)){
									skinnedMeshRenderer.material.SetColor("_RimColor", Color.green);
								}
							}
						})
						.Case(MessageType.OnUnaim, ()=>{
							if(enabled){
								SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
								if(skinnedMeshRenderer != null && skinnedMeshRenderer.material.shader.name.Equals(EagleEyeSkill.EAGLEEYE_SHADER)){
									skinnedMeshRenderer.material.SetColor("_RimColor", Color.red);
								}
							}
						});
		}
		base.Handle<T>(source, switchMessage, messages);
	}

	/// <summary>
	/// Only ReachedGoal is acted on; the other navigation events are ignored.
	/// </summary>
	private void OnAgentNavEvent(object controller, NavigationEvent args)
	{
		switch (args.navEvent)
		{
		case NavEventType.ReachedGoal:
			if(fsmMachine.CurrentEnum == ManState.RunTo || fsmMachine.CurrentEnum == ManState.WalkTo || fsmMachine.CurrentEnum == ManState.SneakTo){
				// A goal counts as reached only if the man moves less than 0.1 over the next 0.2
				// s. He then switches to Idle; if he is still sliding, he stays in the move state.
				goalReachedPosition = _transform.position;
				Handler.Instance.HandleDelay(()=>{
					if(Vector3.Distance(goalReachedPosition, _transform.position) < 0.1f ){
						normalAgent.enabled = false;
						ChangeState(ManState.Idle);
					}
				}, 0.2f);
			}
			break;
		case NavEventType.NewGoal:
			break;
		case NavEventType.NavFailed:
			break;
		case NavEventType.NavSuspended:
			break;
		case NavEventType.NavActivated:
			break;
		default:
			break;
		}
	}
}
