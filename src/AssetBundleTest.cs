/*
 * Asks the AssetBundleLoader singleton at startup to instantiate a named GameObject and report to
 * a callback; Load separately fetches a bundle with WWW and instantiates one prefab from it.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleTest : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		AssetBundleLoader.Instance.InstantiateByName<GameObject>("Terrain_Cargo_2-Cargo_1", AssetBundleCallback);
	}
	
	void AssetBundleCallback(AssetBundleEvent assetBundleEvent, AssetBundleData assetBundleData)
	{
	}
	
	private string BundleURL = "file:///D:/Dev/unity_projects/shooter/ShooterUnity/all_weapons.assetbundle";
	private string SceneURL = "file:///D:/Dev/unity_projects/shooter/ShooterUnity/Assets/ScenesBundles/Terrain_Cargo_2-Cargo_1.unity3d";

	
	IEnumerator Load()
	{
		jalriNor.Devs.Logger.D(BundleURL);
		WWW www = new WWW("file:///D:/Dev/unity_projects/shooter/ShooterUnity/Assets/ResourcesBundles/WP_machinegun_01.assetbundle");
		// Load must run as a coroutine: this yield waits for the download, so assetBundle is read
		// only once it has finished.
		yield return www;
		
		AssetBundle ab = www.assetBundle;
		Instantiate(ab.Load("WP_sniper_01", typeof(GameObject)));
	}
}
