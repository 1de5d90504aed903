/*
 * Pooled projectile. Shoot stores the damage, drops global time to a tenth, starts the motion and
 * the coroutine, and turns on every child particle effect; Update then moves the bullet along its
 * facing. After three seconds the coroutine stops and clears the particles and calls Hit, which
 * stops the motion and returns the bullet to its pool through recycleItem.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Sniper.Core;
using jalriNor.Sniper.Messages;

public class Bullet : AbsItem
{
	public CompRecycleItem<Bullet> recycleItem;

	public bool isMoving;

	public int damage;

	public Vector3 velocity = new Vector3(0f, 0f, 50f);

	public void Shoot(int damage)
	{
		this.damage = damage;
		// The global time scale stays at 0.1 after this call; nothing in this class sets it back.
		UnityEngine.Time.timeScale = 0.1f;
		this.isMoving = true;
		base.StartCoroutine(this.MaxTimeC());
		ParticleEmitter[] particleEmitters = base.gameObject.GetComponentsInChildren<ParticleEmitter>();
		ParticleSystem[] particleSystems = base.gameObject.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleEmitters.Length; i++)
		{
			ParticleEmitter particleEmitter = particleEmitters[i];
			particleEmitter.enabled = true;
			particleEmitter.emit = true;
		}
		for (int j = 0; j < particleSystems.Length; j++)
		{
			ParticleSystem particleSystem = particleSystems[j];
			particleSystem.enableEmission = true;
			particleSystem.Play();
		}
	}

	private IEnumerator MaxTimeC()
	{
		// WaitForSeconds counts scaled time, so while timeScale is 0.1 this three-second wait
		// lasts about thirty real seconds.
		yield return new WaitForSeconds(3f);
		ParticleEmitter[] particleEmiters = base.gameObject.GetComponentsInChildren<ParticleEmitter>();
		ParticleSystem[] particleSystems = base.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleEmitter pe in particleEmiters)
		{
			pe.enabled = false;
		}
		foreach (ParticleSystem ps in particleSystems)
		{
			ps.enableEmission = false;
			ps.Stop();
			ps.Clear();
		}
		this.Hit();
		yield break;
	}

	public void Hit()
	{
		this.isMoving = false;
		this.recycleItem.Release();
	}

	private void Update()
	{
		if (this.isMoving)
		{
			// smoothDeltaTime is scaled, so at timeScale 0.1 the default 50 units per second works
			// out to about 5 units per real second.
			this._transform.position += this._transform.rotation * this.velocity * UnityEngine.Time.smoothDeltaTime;
		}
	}

	public override void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages)
	{
		switchMessage.Case(MessageType.OnTriggerEnter, delegate(Collider other)
		{
		});
		base.Handle(source, switchMessage, messages);
	}
}
