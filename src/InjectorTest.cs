/*
 * Declares public members marked Import, some keyed and some matched by type, plus one keyed
 * Export member, so the injector has members to fill and a value to offer; the rest are serialized
 * string, number, vector and enum fields, and Start only creates a TestScriptableObject in memory.
 */
using UnityEngine;
using jalriNor.Ioc.Injectors.Imports;
using jalriNor.Ioc.Injectors.Exports;
using jalriNor.Devs;

public class InjectorTest : MonoBehaviour {
	[Import(Key = "Test")]
	public GameObject test;

	[Import(Key = "transformTest")]
	public Transform transformTest;

	[Import(Key = "animationTest")]
	public Animation animationTest;

	[Export(Key = "transformTestExport")]
	public Transform transformTestExport;
	/// <summary>
	/// Carries no Import attribute, so the injector's reflection pass leaves it untouched.
	/// </summary>
	public Transform transformTestImport;

    [Import]
    public MyService MyService1 { get; set; }

    [Import]
    public MyService MyService2 { get; set; }

    public class MyService
    {
        public int testInt;

        public MyService()
        {
            jalriNor.Devs.Logger.D("???");
        }

        /// <summary>
        /// Initializing this static field runs the constructor, so the debug log fires once before
        /// any MyService is injected.
        /// </summary>
        public readonly static MyService sMyService = new MyService();
    }

	public string  testStr = "123";
	public int  testInt  = 1;
	public float  testFloat = 1.23f;
	public bool testBool = true;
	public Vector2 testV2 = new Vector2(2, 2);
	public Vector3 testV3 = new Vector3(3, 3, 3);

	public enum TestEnum {AAA, BBB,};
	public TestEnum testEnum = TestEnum.BBB;

	void Start () {
        var ts = ScriptableObject.CreateInstance<TestScriptableObject>();
    }
}
