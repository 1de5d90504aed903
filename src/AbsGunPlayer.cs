using System.Collections;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

/// <summary>
/// A gun held by the player. UseC fires one round: it spends the round, finds the target on the
/// aim ray, hits and damages it (more on the head), counts kills and head shots, and can send a
/// slow-motion bullet or an explosive round.
/// </summary>
public abstract class AbsGunPlayer : AbsGun
{
	private const float EXPLODE_RADIUS = 3f;

	private PlayerZoom uiZoom;

	// The playing HUD; null where there is none (the weapon screens).
	public PlayerZoom UIZoom
	{
		get
		{
			if (uiZoom == null)
			{
				uiZoom = (PlayerZoom)FindObjectOfType(typeof(PlayerZoom));
			}
			return uiZoom;
		}
	}

	public override void Init(string partName = "")
	{
		base.Init(partName);
		// A steadier gun sways less.
		float sta = Mathf.Max(0.01f, GetSta());
		aimCurve.xScale /= sta;
		aimCurve.yScale /= sta;
	}

	public bool IsAvailable()
	{
		return isUnlimit || current_cart > 0;
	}

	public abstract float GetHeadShotScale();

	public abstract float GetSta();

	public abstract void OnFire(AbsItem user);

	public abstract Vector2 GetDelta(Vector2 delta, float fov);

	public override IEnumerator UseC(AbsItem user)
	{
		if (!IsAvailable())
		{
			yield break;
		}
		ShotInfo shotInfo = user.Handle<ShotInfo>(user, MessageType.GetShotInfo);
		if (!isUnlimit)
		{
			current_cart--;
		}
		OnFire(user);
		recoilCurve.Fire();
		recoilCurveSlow.Fire();
		recoilOffsetCurve.Fire();
		if (shotInfo == null)
		{
			yield break;
		}
		AbsItem target = shotInfo.target;
		if (target == null)
		{
			if (isExplode)
			{
				Explode(user, shotInfo.raycastHit.point);
			}
			yield break;
		}
		bool headShot = IsHeadShot(shotInfo);
		int damage = weaponInfo.GetDamageCurrent();
		if (headShot)
		{
			damage = (int)(damage * GetHeadShotScale());
		}
		SWValue<bool> lastShot = target.Handle<SWValue<bool>>(user, MessageType.IsLastShot, damage);
		bool kill = lastShot != null && lastShot.value;
		if (isUseBullet || (kill && SpawnManager.Instance.IsLastTarget(target)))
		{
			StartCoroutine(BulletC(user, shotInfo, damage, headShot, kill));
		}
		else
		{
			Hit(user, shotInfo, damage, headShot, kill);
		}
	}

	/// <summary>
	/// The hit box is the head, or lies under the man's head bone.
	/// </summary>
	private bool IsHeadShot(ShotInfo shotInfo)
	{
		AbsManController man = shotInfo.target as AbsManController;
		if (man is WrapperManController)
		{
			man = ((WrapperManController)man).targetItem;
		}
		if (man == null)
		{
			return false;
		}
		for (Transform t = shotInfo.raycastHit.transform; t != null; t = t.parent)
		{
			if (t == man.headTrans)
			{
				return true;
			}
		}
		return false;
	}

	private void Hit(AbsItem user, ShotInfo shotInfo, int damage, bool headShot, bool kill)
	{
		AbsItem target = shotInfo.target;
		Vector3 point = shotInfo.raycastHit.point;
		target.Handle(user, MessageType.OnHit, point, shotInfo.raycastHit.normal);
		target.Handle(user, MessageType.OnDamage, damage);
		GameContext context = Singleton<GameContext>.Instance;
		if (headShot)
		{
			context.og_headshot_count++;
			context.st_headshot_total++;
			Singleton<DoodleLegion>.Instance.EventPost(new HeadShotEvent());
		}
		if (kill)
		{
			if (this is SniperRifle)
			{
				context.st_sniper_killed++;
			}
			else if (this is AssaultRifle)
			{
				context.st_assault_killed++;
			}
			else if (this is Pistol)
			{
				context.st_pistol_killed++;
			}
			// A quick kill is one made without zooming in.
			InputPlayerController player = user as InputPlayerController;
			if (player != null && player.zoom <= 0.01f)
			{
				context.st_quick_killed++;
			}
		}
		if (isExplode)
		{
			Explode(user, point);
		}
	}

	/// <summary>
	/// Slow motion while a bullet flies from the muzzle to the target, then the hit.
	/// </summary>
	private IEnumerator BulletC(AbsItem user, ShotInfo shotInfo, int damage, bool headShot, bool kill)
	{
		CompRecycleItem<Bullet> recycleItem = BulletRecycle.Instance.Retain();
		if (recycleItem == null)
		{
			Hit(user, shotInfo, damage, headShot, kill);
			yield break;
		}
		Bullet bullet = recycleItem.comp;
		bullet.recycleItem = recycleItem;
		Transform from = user.Handle<Transform>(user, MessageType.GetFirePosition);
		Vector3 point = shotInfo.raycastHit.point;
		bullet._transform.position = from.position;
		bullet._transform.LookAt(point);
		bullet.Shoot(damage);
		float lastDistance = float.MaxValue;
		while (bullet.isMoving)
		{
			float distance = Vector3.Distance(bullet._transform.position, point);
			if (distance < 0.5f || distance > lastDistance)
			{
				break;
			}
			lastDistance = distance;
			yield return null;
		}
		Hit(user, shotInfo, damage, headShot, kill);
		if (bullet.isMoving)
		{
			bullet.Hit();
		}
		if (!isUseBullet)
		{
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Explosive round: blast at the point that kills every item in range but the shooter.
	/// </summary>
	private void Explode(AbsItem user, Vector3 point)
	{
		SoundManager.Instance.PlayEffect("explode", false);
		EffectManager.Instance.Play("FX_Explosion_01", point, Vector3.zero, null, 1f);
		Collider[] colliders = Physics.OverlapSphere(point, EXPLODE_RADIUS);
		for (int i = 0; i < colliders.Length; i++)
		{
			AbsItem item = colliders[i].gameObject.GetComponent<AbsItem>();
			if (item != null && item != user)
			{
				item.Handle(user, MessageType.OnDamage, 999999);
				item.Handle(user, MessageType.OnNotify);
				item.Handle(user, MessageType.OnExplode);
			}
		}
	}
}
