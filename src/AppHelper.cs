/*
 * Forwards rate and more-games requests to methods of the same name on the current Unity player
 * activity, passing the package name when rating; nothing is returned or checked.
 */
using UnityEngine;

using jalriNor.Unity.GameObjects;

public class AppHelper
{
	public AppHelper()
	{
	}
	
	public static void Rate(string packageName)
	{
		var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("rate", packageName);
	}

	public static void MoreGames()
	{
		var androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("moreGames");
	}
}
