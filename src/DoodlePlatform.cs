/*
 * Calls into the Java activity the Unity player runs in, one named Java method per static method,
 * fetching the activity afresh on each call. Every call is wrapped so that any exception, such as
 * a missing method or no Java side at all, is logged and a fallback is used: false for the
 * ad-state queries, true for the network and permission checks, a fixed id and Unity's persistent
 * data path for the id and storage queries. DoodlePlatformHandler polls Escape each frame and uses
 * these calls to hide ads that are up.
 */
using System;
using UnityEngine;

public class DoodlePlatform
{
	public DoodlePlatform()
	{
	}

	public static  int LAND_BOTTOM = 1;
	public static  int LAND_BOTTOM_LEFT = 2;
	public static  int LAND_TOP_RIGHT = 3;
	public static  int PORT_BOTTOM = 11;
	public static  int PORT_TOP = 12;

	/// <summary>
	/// The activity is read from UnityPlayer's static currentActivity field on every call; nothing
	/// is cached.
	/// </summary>
	private static AndroidJavaObject CurrentActivity()
	{
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		return player.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public static bool IsFullScreenSmallIsReady()
	{
		try
		{
			// Call<bool> looks up the Java method by name and expects a boolean result; any
			// mismatch throws and ends in the fallback below.
			return CurrentActivity().Call<bool>("isFullScreenSmallIsReady");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		return false;
	}

	public static bool IsFullScreenSmallIsShowing()
	{
		try
		{
			return CurrentActivity().Call<bool>("isFullScreenSmallIsShowing");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		return false;
	}

	public static bool IsFullScreenShowing()
	{
		try
		{
			return CurrentActivity().Call<bool>("isFullScreenShowing");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		return false;
	}

	public static void ShowExitAds()
	{
		try
		{
			CurrentActivity().Call("showExitAds");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void HideExitAds()
	{
		try
		{
			CurrentActivity().Call("hideExitAds");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void ShowAds()
	{
		try
		{
			CurrentActivity().Call("showAds");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void HideAds()
	{
		try
		{
			CurrentActivity().Call("hideAds");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void ShowFeatureview()
	{
		try
		{
			// Only the two feature-view show methods check SHOW_ADS; the hide call and the others
			// reach Java either way.
			if (GameContext.SHOW_ADS)
			{
				CurrentActivity().Call("showFeatureview");
			}
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void ShowFeatureviewRect(int type)
	{
		try
		{
			if (GameContext.SHOW_ADS)
			{
				CurrentActivity().Call("showFeatureviewRect", type);
			}
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void HideFeatureview()
	{
		try
		{
			CurrentActivity().Call("hideFeatureview");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void SetAdFree(bool adFree)
	{
		try
		{
			CurrentActivity().Call("setAdFree", adFree);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void Purchase(int id)
	{
		try
		{
			CurrentActivity().Call("purchase", id);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static bool IsNetworkOk()
	{
		try
		{
			return CurrentActivity().Call<bool>("isNetworkOk");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		// A failed check counts as online, so callers go on as if the network were up.
		return true;
	}

	public static string GetUuid()
	{
		try
		{
			return CurrentActivity().Call<string>("getUuid");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		// Every device that cannot reach Java gets the same id.
		return "Test";
	}

	public static string GetStorageRoot()
	{
		try
		{
			return CurrentActivity().Call<string>("getStorageRoot");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		return Application.persistentDataPath;
	}

	public static void Rate(string packageName)
	{
		try
		{
			CurrentActivity().Call("rate", packageName);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void MoreGames()
	{
		try
		{
			CurrentActivity().Call("moreGames");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	/// <summary>
	/// Nothing comes back from this call here.
	/// </summary>
	public static void GetTime()
	{
		try
		{
			CurrentActivity().Call("getTime");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void ClearNotification()
	{
		try
		{
			CurrentActivity().Call("clearNotification");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void ShowQuests()
	{
		try
		{
			CurrentActivity().Call("showQuests");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static void UpdateQuest(string eventId, int incr)
	{
		try
		{
			CurrentActivity().Call("updateQuest", eventId, incr);
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
	}

	public static bool CheckPermission()
	{
		try
		{
			return CurrentActivity().Call<bool>("checkPermission");
		}
		catch (Exception e)
		{
			jalriNor.Devs.Logger.D(e);
		}
		// A failed check counts as granted.
		return true;
	}
}

public class DoodlePlatformHandler : MonoBehaviour
{
	public DoodlePlatformHandler()
	{
	}

	private void Update()
	{
		// Unity reports the Android back button as Escape; GetKeyUp is true only in the frame the
		// key is released.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Both hide calls go out together whenever either full-screen ad reports showing.
			if (DoodlePlatform.IsFullScreenShowing() || DoodlePlatform.IsFullScreenSmallIsShowing())
			{
				DoodlePlatform.HideExitAds();
				DoodlePlatform.HideAds();
			}
		}
	}
}
