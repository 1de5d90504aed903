/*
 * Lazily loads the "TestData" asset from Resources and caches it for later Instance reads.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Ioc.Injectors.Imports;
using jalriNor.Ioc.Injectors.Exports;
using jalriNor.Devs;


public class TestScriptableObject : ScriptableObject 
{
    public List<int> intList;

    private static TestScriptableObject _instance;
    /// <summary>
    /// If loading yields null, the cache stays null and the next read tries again.
    /// </summary>
    public static TestScriptableObject Instance { get { return _instance ?? (_instance = Create()); } }

    private static TestScriptableObject Create()
    {
        return Resources.Load("TestData", typeof(TestScriptableObject)) as TestScriptableObject;
    }
}
