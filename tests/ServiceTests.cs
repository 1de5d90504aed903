// The framework's services as a scene places them or a caller uses them: the task chain, the injector, routing to
// the object pool provider and the mesh and texture combiner, through the game's own classes.
using System.Linq;
using jalriNor.Cs;
using jalriNor.Ioc.Injectors;
using jalriNor.Ioc.Injectors.Exports;
using jalriNor.Legion;
using jalriNor.Legion.Routers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a Game without starting the game, then either adds a test component by name
    /// with `game.Do("add ...")` or instantiates a prefab from Resources, and advances frames with
    /// `Host.Frame` or `Host.RunSeconds`. The pool test fetches the router from DoodleLegion,
    /// registers ObjectPoolProvider under its provider name, and sends each pool action as a route
    /// with its arguments. Both combiner tests change the sources' textures before the first frame
    /// and read the atlas and meshes only after it.
    /// </summary>
    public class ServiceTests
    {
        [Fact]
        public void TaskTestsChainPassesItsValuesAlongAndWaitsForItsParallelGroup()
        {
            using (var game = new Game(start: false))
            {
                // The captured log is later split on newlines and filtered to the "Proccess"
                // lines, so other log output does not affect the order being checked.
                var log = game.CaptureLog();
                game.Do("add TaskTest");
                game.Host.RunSeconds(8);
                // The values 111, 222 and 333 must be passed along the chain. The three Task3
                // lines must all come before the last Task4 line, which shows that step waiting
                // for the whole parallel group.
                Assert.Equal(new[] { "Proccess Task1:", "Proccess Task2:111", "Proccess Task1:", "Proccess Task4:111", "Proccess Task3 1:222",
                                     "Proccess Task3 2:222", "Proccess Task3 3:222", "Proccess Task4:333" },
                             log.ToString().Split('\n').Where(l => l.StartsWith("Proccess")));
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
                // The export is registered after the component exists, and both of its imports of
                // this type must then receive the same instance.
                Injector.AddExporter(service, new ExportAttribute());
                Assert.Same(service, tested.MyService1);
                Assert.Same(service, tested.MyService2);
                // The other fields must hold the object named "Test", and the "Target" object's
                // own Transform and Animation.
                Assert.Equal("Test", tested.test.name);
                Assert.Same(GameObject.Find("Target").transform, tested.transformTest);
                Assert.Same(GameObject.Find("Target").GetComponent<Animation>(), tested.animationTest);
            }
        }

        [Fact]
        public void PoolProviderHandsOutAndTakesBackItsObjects()
        {
            using (new Game(start: false))
            {
                var router = Singleton<DoodleLegion>.Instance.Get<IRouter>();
                router.RegisterProvider(ObjectPoolProvider.PROVIDER_OBJECTPOOL, ObjectPoolProvider.Instance);
                // The pool is created from a GameObject named "bullet", and every later action
                // finds it by that name.
                var pool = router.RouteWithResult<GameObjectRecycle>(ObjectPoolProvider.ACTION_OBJECTPOOL_CREATE, new GameObject("bullet"), 2);
                Assert.Same(pool, router.RouteWithResult<GameObjectRecycle>(ObjectPoolProvider.ACTION_OBJECTPOOL_GET, "bullet"));
                var first = router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet");
                var second = router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet");
                // Two retains without a release must hand out two different objects.
                Assert.NotSame(first, second);
                router.Route(ObjectPoolProvider.ACTION_OBJECTPOOL_RELEASE, "bullet", first);
                // A released object must be the next one retained.
                Assert.Same(first, router.RouteWithResult<GameObject>(ObjectPoolProvider.ACTION_OBJECTPOOL_RETAIN, "bullet"));
                router.Route(ObjectPoolProvider.ACTION_OBJECTPOOL_DELETE, "bullet");
                // After the delete, looking up the pool by name must return null.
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
                // There is one color per source, so this loop expects the prefab to list at most
                // three objects to combine.
                for (int i = 0; i < sources.Length; i++)
                {
                    var texture = new Texture2D(4, 4);
                    texture.SetPixels(Enumerable.Repeat(colors[i], 16).ToArray());
                    sources[i].renderer.sharedMaterial.mainTexture = texture;
                }
                // Expected world-space vertices are taken before the frame, while the static
                // sources still hold their own meshes.
                var expected = sources.Where(s => s.isStatic)
                    .SelectMany(s => s.GetComponent<MeshFilter>().sharedMesh.vertices.Select(v => s.transform.TransformPoint(v))).ToArray();
                game.Host.Frame();
                var atlas = (Texture2D)rig.renderer.sharedMaterial.mainTexture;
                // Three 4×4 textures go into 2×2 cells of 4 pixels, giving a width of 8: red at
                // (1,1) in the bottom-left cell, green at (5,1) in the bottom-right cell and blue
                // at (1,5) in the top-left cell.
                Assert.Equal(8, atlas.width);
                Assert.Equal(Color.red, atlas.GetPixel(1, 1));
                Assert.Equal(Color.green, atlas.GetPixel(5, 1));
                Assert.Equal(Color.blue, atlas.GetPixel(1, 5));
                // The third source's `uv[3]` must be (0.5, 1), the top-right corner of the
                // top-left cell, so its UVs are remapped into that cell.
                Assert.Equal(new Vector2(0.5f, 1f), sources[2].GetComponent<MeshFilter>().sharedMesh.uv[3]);
                Assert.Equal(expected, rig.GetComponent<MeshFilter>().sharedMesh.vertices);
                // The combined mesh must hold exactly the static sources' world-space vertices,
                // and the first source's own renderer must be switched off.
                Assert.False(sources[0].renderer.enabled);
            }
        }

        [Fact]
        public void CombinerFillsTheCellsInTurnWhateverObjectsShareATextureAndTakesMoreThan64Textures()
        {
            using (var game = new Game(start: false))
            {
                var shared = (GameObject)Object.Instantiate(Resources.Load("CombineMeshesAndTextures"));
                var many = (GameObject)Object.Instantiate(Resources.Load("CombineMeshesAndTextures"));
                var door = shared.GetComponent<CombineMeshesAndTextures>().objectsToCombine[2];
                var red = new Texture2D(4, 4);
                red.SetPixels(Enumerable.Repeat(Color.red, 16).ToArray());
                var green = new Texture2D(4, 4);
                green.SetPixels(Enumerable.Repeat(Color.green, 16).ToArray());
                var five = Enumerable.Range(0, 5).Select(i => (GameObject)Object.Instantiate(door)).ToArray();
                // Accessing `renderer.material` gives each copy its own material, while four
                // copies share the red texture and the fifth uses green.
                foreach (var o in five) o.renderer.material.mainTexture = o == five[4] ? green : red;
                shared.GetComponent<CombineMeshesAndTextures>().objectsToCombine = five;
                var sixtyFive = Enumerable.Range(0, 65).Select(i => (GameObject)Object.Instantiate(door)).ToArray();
                foreach (var o in sixtyFive) o.renderer.material.mainTexture = new Texture2D(4, 4);
                many.GetComponent<CombineMeshesAndTextures>().objectsToCombine = sixtyFive;
                game.Host.Frame();
                var atlas = (Texture2D)five[0].renderer.sharedMaterial.mainTexture;
                // Only two distinct textures fill cells, so the atlas is 8 wide, with red in the
                // first cell and green in the second, at (5,1).
                Assert.Equal(8, atlas.width);
                Assert.Equal(Color.green, atlas.GetPixel(5, 1));
                // The green copy's `uv[3]` must be (1, 0.5), the top-right corner of the
                // bottom-right cell.
                Assert.Equal(new Vector2(1f, 0.5f), five[4].GetComponent<MeshFilter>().sharedMesh.uv[3]);
                Assert.Equal(64, sixtyFive[0].renderer.sharedMaterial.mainTexture.width);
                // Sixty-five 4-pixel textures fill a 64-pixel atlas with 16 cells per row. The
                // 65th cell is the first in row 4, so its top-right corner is at 4/64 = 0.0625
                // across and 20/64 = 0.3125 up.
                Assert.Equal(new Vector2(0.0625f, 0.3125f), sixtyFive[64].GetComponent<MeshFilter>().sharedMesh.uv[3]);
            }
        }
    }
}
