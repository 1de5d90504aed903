/*
 * Receives lifecycle, purchase, server time and claim notifications as strings, converts them and
 * raises the matching C# events. A single instance is kept: it is found or created by name on
 * first access to Instance, and later duplicates are removed in Awake.
 */
using UnityEngine;
using System;

using jalriNor.Unity.GameObjects;

public class UnityHandler : MonoBehaviour
{
	public enum Message
	{
		onCreate,
		onStart,
		onResume,
		onPause,
		onStop,
		onDestroy,
		onFullScreenClosed
	}

	private static UnityHandler sInstance;

	public bool IsDontDestroy;
	public bool IsDestroyGameObject;

	public delegate void OnHandle(Message message);
	public delegate void OnPurchaseSuccess(int id);
	public delegate void OnGetServerTime(long time);
	public delegate void OnClaim(string data);

	public static UnityHandler Instance
	{
		get
		{
			if (sInstance == null)
			{
				var h = GameObjectExtensions.FindOrNew(typeof(UnityHandler).Name);
				var uh = h.GetComponentOrNew<UnityHandler>();
				sInstance = uh;
				return uh;
			}
			return sInstance;
		}
	}
	
	public UnityHandler()
	{
	}

	public virtual void Awake()
	{
		// A second instance destroys its whole GameObject when IsDestroyGameObject is set,
		// otherwise only this component.
		if (sInstance == null || sInstance == this)
		{
			sInstance = this;
		}
		else if (IsDestroyGameObject)
		{
			Destroy(gameObject);
		}
		else
		{
			Destroy(this);
		}
		
		if (IsDontDestroy)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public event OnHandle onHandle;

	/// <summary>
	/// The string must be the exact name of a Message member, such as onPause; any other text makes
	/// Enum.Parse throw.
	/// </summary>
	public void Handle(string message)
	{
		if (onHandle != null)
		{
			onHandle(GetMessage(message));
		}
	}

	public event OnPurchaseSuccess onPurchaseSuccess;
	public void PurchaseSuccess(string id)
	{
		if (onPurchaseSuccess != null)
		{
			// int.Parse throws on a non-numeric id, and parsing only happens when there is a
			// subscriber.
			onPurchaseSuccess(int.Parse(id));
		}
	}

	public event OnGetServerTime onGetServerTime;
	public void GetServerTime(string time)
	{
		if (onGetServerTime != null)
		{
			onGetServerTime(long.Parse(time));
		}
	}
	
	public event OnClaim onClaim;
	public void Claim(string data)
	{
		if (onClaim != null)
		{
			onClaim(data);
		}
	}

	public void Clear()
	{
		onHandle = null;
		onPurchaseSuccess = null;
		onGetServerTime = null;
		onClaim = null;
	}

	public static Message GetMessage(string message)
	{
		return (Message)Enum.Parse(typeof(Message), message);
	}
}
