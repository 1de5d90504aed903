// The framework's services as a scene places them or a caller uses them: the task chain, the injector, the object
// pool provider and the mesh and texture combiner, through the game's own classes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Cs;
using jalriNor.Ioc.Injectors;
using jalriNor.Ioc.Injectors.Exports;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using jalriNor.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServiceTests
    {
        class Step : AbsNormalTask
        {
            readonly List<string> log;
            public Step(List<string> log) { this.log = log; }
            public override void OnProccess() { log.Add("step:" + Get<int>("steps")); Set("steps", Get<int>("steps") + 1); }
        }

        class Wait : AbsCoroutineTask
        {
            readonly List<string> log;
            readonly float seconds;
            public Wait(List<string> log, float seconds) { this.log = log; this.seconds = seconds; }
            public override IEnumerator OnProccess()
            {
                yield return new WaitForSeconds(seconds);
                log.Add("waited " + seconds);
            }
        }

        [Fact]
        public void TaskChainRunsInOrderAndAParallelGroupWaitsForAll()
        {
            using (var game = new Game(start: false))
            {
                var log = new List<string>();
                Singleton<TaskManager>.Instance.Submit(new Step(log), new ParallelTask(new Wait(log, 2f), new Wait(log, 0.5f)), new Step(log));
                Assert.True(game.RunUntil(() => log.Count == 4, 5f));
                Assert.Equal(new[] { "step:0", "waited 0.5", "waited 2", "step:1" }, log);
            }
        }

        [Fact]
        public void ImportReceivesOnlyAnExportOfItsType()
        {
            using (var game = new Game(start: false))
            {
                game.Do("add InjectorTest");
                var tested = GameObject.Find("Tested").GetComponent<InjectorTest>();
                var service = new InjectorTest.MyService();
                Injector.AddExporter(service, new ExportAttribute());
                Assert.Same(service, tested.MyService1);
                Assert.Same(service, tested.MyService2);
                Assert.Equal("Test", tested.test.name);
                Assert.Same(GameObject.Find("Target").transform, tested.transformTest);
                Assert.Same(GameObject.Find("Target").GetComponent<Animation>(), tested.animationTest);
            }
        }

        [Fact]
        public void PoolProviderHandsOutAndTakesBackItsObjects()
        {
            using (var game = new Game())
            {
                var router = Singleton<DoodleLegion>.Instance.Get<IRouter>();
                Assert.True(game.RunUntil(() => ((AbsRouter)router).GetAction(ObjectPoolProvider.ACTION_OBJECTPOOL_CREATE) != null, 5f));
                var pool = router.RouteWithResult<GameObjectRecycle>(ObjectPoolProvider.ACTION_OBJECTPOOL_CREATE, new GameObject("bullet"), 2);
                Assert.Same(pool, router.RouteWithResult<GameObjectRecycle>(ObjectPoolProvider.ACTION_OBJECTPOOL_GET, "bullet"));
                var first = router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet");
                var second = router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet");
                Assert.NotSame(first, second);
                router.Route(ObjectPoolProvider.ACTION_OBJECTPOOL_RELEASE, "bullet", first);
                Assert.Same(first, router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet"));
                router.Route(ObjectPoolProvider.ACTION_OBJECTPOOL_DELETE, "bullet");
                Assert.Null(router.RouteWithResult<GameObjectRecycle>(ObjectPoolProvider.ACTION_OBJECTPOOL_GET, "bullet"));
            }
        }

        [Fact]
        public void CombinerLaysEachTextureInItsCellAndMergesTheStaticMeshes()
        {
            using (var game = new Game(start: false))
            {
                var rig = (GameObject)Object.Instantiate(Resources.Load("CombineMeshesAndTextures"));
                var sources = rig.GetComponent<CombineMeshesAndTextures>().objectsToCombine;
                var colors = new[] { Color.red, Color.green, Color.blue };
                for (int i = 0; i < sources.Length; i++)
                {
                    var texture = new Texture2D(4, 4);
                    texture.SetPixels(Enumerable.Repeat(colors[i], 16).ToArray());
                    sources[i].renderer.sharedMaterial.mainTexture = texture;
                }
                var expected = sources.Where(s => s.isStatic)
                    .SelectMany(s => s.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => s.transform.TransformPoint(v))).ToArray();
                game.Host.Frame();
                var atlas = (Texture2D)rig.renderer.sharedMaterial.mainTexture;
                Assert.Equal(8, atlas.width);
                Assert.Equal(Color.red, atlas.GetPixel(1, 1));
                Assert.Equal(Color.green, atlas.GetPixel(5, 1));
                Assert.Equal(Color.blue, atlas.GetPixel(1, 5));
                Assert.Equal(new Vector2(0.5f, 1f), sources[2].GetComponent<MeshFilter>().sharedMesh.uv[3]);
                Assert.Equal(expected, rig.GetComponent<MeshFilter>().sharedMesh.vertices);
                Assert.False(sources[0].renderer.enabled);
            }
        }
    }
}
