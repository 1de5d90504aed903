/*
 * Queries the current Android activity once for a version number and exposes threshold checks on
 * it. The value is read when the single shared instance is created, on first access to Instance.
 */
using UnityEngine;
using System;

using jalriNor.Devs;

public class AndroidManager
{
	public const bool IS_USE_ANDROID = true;

	private static AndroidManager sAndroidManager;

	private int androidVersion = 12;

	private AndroidManager()
	{
		// Any failure of the Java call is logged and leaves the version at 20 rather than the
		// field's initial 12.
		try
		{
			var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			androidVersion = androidJavaObject.Call<int>("getAndroidVersion");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.E(e);
			androidVersion = 20;
		}
	}

	public static AndroidManager Instance
	{
		get
		{
			if (sAndroidManager == null)
			{
				sAndroidManager = new AndroidManager();
			}
			return sAndroidManager;
		}
	}

	public bool IsHigherThan23()
	{
		return androidVersion > 11;
	}

	public bool IsHigherThan50()
	{
		return androidVersion > 21;
	}
}
