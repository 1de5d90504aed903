/*
 * Debug component that, on Start, loads an asset bundle from a path relative to the project's data
 * folder and logs the name and type of every object it contains.
 */
using System.Collections;
using UnityEngine;

public class AssetBundlePrinter : MonoBehaviour
{
    public string path;

    IEnumerator Start()
    {
        var url = "file:///" + Application.dataPath + "/" + path;
        Debug.Log(url);


        var www = new WWW(url);
       

        yield return www;

        //将AssetBundle中的资源全部加载进来
        Object[] objects = www.assetBundle.LoadAll();

        //打印出集合中加载出来的资源名及类型
        for (int i = 0; i < objects.Length; i++)
        {
            Debug.Log(objects[i].name + ":" + objects[i].GetType());
        }
    }
}
