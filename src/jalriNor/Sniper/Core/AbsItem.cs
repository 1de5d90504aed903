using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Sniper.Messages;

namespace jalriNor.Sniper.Core
{
	/// <summary>
	/// Base of every game object that takes part in play: caches its components, answers messages
	/// and wraps its legacy animation.
	/// </summary>
	public abstract class AbsItem : MonoBehaviour, IMessageHandler
	{
		public enum Group
		{
			Item,
			Scene,
			ManBad,
			ManGood,
			Player
		}

		public Transform _transform;
		public Animation _animation;
		public Rigidbody _rigidbody;

		public jalriNor.Excel.PropertyInfo propertyInfo = new jalriNor.Excel.PropertyInfo();
		public jalriNor.Excel.CharacterInfo characterInfo;

		[SpawnInfo.More]
		public Group group;

		// Spawn id of the item this one rides on; empty when it stands alone.
		[SpawnInfo.More]
		public string parentPath = string.Empty;
		public AbsItem parentItem;

		public virtual void Awake()
		{
			if (_transform == null)
			{
				_transform = transform;
			}
			if (_animation == null)
			{
				_animation = GetComponent<Animation>();
			}
			if (_rigidbody == null)
			{
				_rigidbody = GetComponent<Rigidbody>();
			}
		}

		public virtual void Handle<T>(IMessageHandler source, SwitchMessage<MessageType, T> switchMessage, params object[] messages) where T : class
		{
		}

		public virtual T Handle<T>(IMessageHandler source, MessageType messageType, params object[] messages) where T : class
		{
			SwitchMessage<MessageType, T> switchMessage = MessageHelper.OnMessage<T>(messageType, messages);
			Handle<T>(source, switchMessage, messages);
			return switchMessage.result;
		}

		public void Handle(IMessageHandler source, MessageType messageType, params object[] messages)
		{
			Handle<object>(source, messageType, messages);
		}

		// Physics messages become item messages with the other item as source.
		private void OnTriggerEnter(Collider other)
		{
			AbsItem item = other.gameObject.GetComponent<AbsItem>();
			if (item != null)
			{
				Handle(item, MessageType.OnTriggerEnter, other);
			}
		}

		private void OnCollisionEnter(Collision collision)
		{
			AbsItem item = collision.gameObject.GetComponent<AbsItem>();
			if (item != null)
			{
				Handle(item, MessageType.OnCollisionEnter, collision);
			}
		}

		public virtual void AnimCrossFade(string name, float fadeLength = 0.1f, float speed = 1f)
		{
			if (_animation != null)
			{
				_animation[name].speed = speed;
				_animation.CrossFade(name, fadeLength);
			}
		}

		public float AnimLength(string name)
		{
			return _animation != null ? _animation[name].length : 0f;
		}

		public void AnimPlay(string name)
		{
			if (_animation != null)
			{
				_animation.Play(name);
			}
		}

		public void AnimStop(string name)
		{
			if (_animation != null)
			{
				_animation.Stop(name);
			}
		}

		public void CrossFade(string anim, float fade)
		{
			AnimCrossFade(anim, fade);
		}

		// Plays a clip on its own layer; rewind restarts it when it is already playing.
		public void Play(string anim, bool rewind)
		{
			if (_animation != null)
			{
				if (rewind)
				{
					_animation.Stop(anim);
				}
				_animation.Play(anim);
			}
		}
	}
}
