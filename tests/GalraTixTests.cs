/*
 * Tests the engine bootstrap object, distance-based LOD fading, random activation of children,
 * hidden spawn markers, and the scene-search and math helpers in Utils and UtilsMath. Most tests
 * build a few GameObjects, step the host one frame where components act in Update, and then read
 * transforms, renderers and the console log that SceneTest redirects into log. Log text is matched
 * exactly, so the warnings and errors are part of what these tests check.
 */
using System.Collections.Generic;
using GalraTix;
using UnityEngine;
using Xunit;

public class GalraTixTests : SceneTest
{
    [Fact]
    public void J10_EngineCreateReplacesAnEarlierEngineWithAWarning()
    {
        // Create builds a GameObject named TalriViaEngine with a DebugManager and no renderer,
        // collider or mesh; a second Create logs a warning, destroys the first object and stores a
        // new one.
        Engine.Create();
        GameObject first = Engine.EngineInstance;
        Assert.Equal("TalriViaEngine", first.name);
        Assert.NotNull(first.GetComponent<DebugManager>());
        Assert.Null(first.GetComponent<Renderer>());
        Assert.Null(first.GetComponent<Collider>());
        Assert.Null(first.GetComponent<MeshFilter>());
        Assert.DoesNotContain("Engine already initialized!", log.ToString());
        Engine.Create();
        Assert.Contains("Engine already initialized!", log.ToString());
        // first == null uses Unity's overloaded equality, which is true for a destroyed object,
        // and EngineInstance is tested through Unity's implicit bool conversion.
        Assert.True(first == null && Engine.EngineInstance);
        GameObject second = Engine.EngineInstance;
        // Destroy removes the object and also clears the static EngineInstance.
        Engine.Destroy();
        Assert.True(second == null && Engine.EngineInstance == null);
    }

    (GameObject tree, Renderer renderer) Tree()
    {
        // The tree sits 20 along +z with FadeLod at its default distances; each test moves the
        // camera to set the distance.
        GameObject tree = new GameObject("Tree");
        tree.transform.position = new Vector3(0f, 0f, 20f);
        Renderer renderer = tree.AddComponent<MeshRenderer>();
        tree.AddComponent<FadeLod>();
        return (tree, renderer);
    }

    [Fact]
    public void J11_FadeLodFadesScalesHidesAndResetsByDistance()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // With both options on, FadeLod changes scale and alpha together.
        manager.ObjectsLodEnableFade = manager.ObjectsLodEnableScale = true;
        GameObject camera = Scene.MainCamera(Vector3.zero);
        (GameObject tree, Renderer renderer) = Tree();
        // At 40 with start 25 and end 50: (1600 - 625) / (2500 - 625) = 0.52 of the way.
        (float z, float scale, float alpha, bool visible)[] steps = { (-20f, 0.48f, 0.48f, true), (-40f, 0.48f, 0.48f, false), (-25f, 0.25f, 0.25f, true), (10f, 1f, 1f, true) };
        // At z -20 the tree is 40 away, giving 1 - 0.52 = 0.48. At -40 (60 away, past the end) it
        // hides but keeps those values. At -25 (45 away) the fraction is (2025 - 625) / 1875 =
        // 0.747, giving 0.25. At 10 (10 away) both reset to 1.
        foreach ((float z, float scale, float alpha, bool visible) in steps)
        {
            camera.transform.position = new Vector3(0f, 0f, z);
            Host.Step(Frame);
            Assert.Equal(scale, tree.transform.localScale.x, 2);
            Assert.Equal(alpha, renderer.material.color.a, 2);
            Assert.Equal(visible, renderer.enabled);
        }
        // None of the four positions logs any error text.
        Assert.DoesNotContain("Error", log.ToString());
    }

    [Fact]
    public void GameManagerDefaultsFillUnsetDistancesAndNoneIsAnError()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject camera = Scene.MainCamera(new Vector3(0f, 0f, -20f));
        (GameObject tree, Renderer renderer) = Tree();
        tree.GetComponent<FadeLod>().LodDistStart = 0f;
        // With the start distance at 0 and the tree 40 away, scale and alpha stay at 1; moving to
        // 51 away hides the tree.
        Host.Step(Frame);
        Assert.Equal(1f, tree.transform.localScale.x);
        Assert.Equal(1f, renderer.material.color.a);
        camera.transform.position = new Vector3(0f, 0f, -31f);
        Host.Step(Frame);
        Assert.False(renderer.enabled);
        Assert.DoesNotContain("Error", log.ToString());

        // After unloading there is no GameManager, and a tree with its default distances logs the
        // invalid-distance error on its first frame.
        Host.Unload();
        Scene.MainCamera(Vector3.zero);
        Tree();
        Host.Step(Frame);
        Assert.Contains("ERROR LOD DIST START OR END IS INVALID!", log.ToString());
    }

    [Fact]
    public void J12_RandomizeActiveChildrenLeavesThatManyActive()
    {
        GameObject parent = new GameObject("Crates");
        // The parent starts inactive, so the component's enable-time code runs only at
        // SetActive(true), after ActiveChildren is set to 1.
        parent.SetActive(false);
        for (int i = 0; i < 5; i++)
            new GameObject("Crate" + i).transform.parent = parent.transform;
        parent.AddComponent<RandomizeActiveChildren>().ActiveChildren = 1;
        parent.SetActive(true);
        int active = 0;
        foreach (Transform child in parent.transform)
            active += child.gameObject.activeSelf ? 1 : 0;
        Assert.Equal(1, active);
    }

    [Fact]
    public void J13_SpawnMarkersAreHiddenInPlay()
    {
        GameObject spawn = new GameObject("Spawn"), special = new GameObject("Special");
        spawn.AddComponent<MeshRenderer>();
        special.AddComponent<MeshRenderer>();
        spawn.AddComponent<SpawnPoint>();
        special.AddComponent<SpecialSpawnPoint>();
        // Both renderers are already disabled as soon as the components are added, with no frame
        // stepped.
        Assert.False(spawn.GetComponent<Renderer>().enabled || special.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void J14_SceneSearchesIncludeTheNodeAndGoDepthFirst()
    {
        // Root (tagged Enemy) has children Alpha and Beta; Alpha holds a second object also named
        // Beta and tagged Enemy, called deep here.
        GameObject root = new GameObject("Root") { tag = "Enemy" }, alpha = new GameObject("Alpha"), deep = new GameObject("Beta") { tag = "Enemy" }, beta = new GameObject("Beta");
        alpha.transform.parent = root.transform;
        deep.transform.parent = alpha.transform;
        beta.transform.parent = root.transform;
        List<GameObject> found = new List<GameObject>();
        // The tag search includes the root itself and goes depth first, so root comes before deep.
        Utils.FindGameObjectWithTagChildrenRecursively(root, "Enemy", found);
        Assert.Equal(new[] { root, deep }, found);
        Assert.Same(root, Utils.FindGameObjectChildrenRecursively(root, "Root"));
        // Depth first means the nested Beta under Alpha is found before Root's own child Beta; the
        // substring search "et" also reaches deep first.
        Assert.Same(deep, Utils.FindGameObjectChildrenRecursively(root, "Beta"));
        Assert.Same(deep, Utils.FindGameObjectChildrenRecursivelyContainsString(root, "et"));
        Assert.Null(Utils.FindGameObjectChildrenRecursively(root, "Gamma"));
        List<GameObject> children = new List<GameObject>(), all = new List<GameObject>();
        Utils.GetGameObjectChildren(root, children);
        // GetGameObjectChildren lists direct children only, while the recursive form leaves out
        // the root and lists each child followed by its subtree.
        Utils.GetGameObjectChildrenRecursively(root, all);
        Assert.Equal(new[] { alpha, beta }, children);
        Assert.Equal(new[] { alpha, deep, beta }, all);
        beta.transform.position = new Vector3(2f, 0f, 0f);
        // beta is exactly 2 from root, so a limit of 2 gives false while 2.01 gives true.
        Assert.False(Utils.CheckDistanceToList(root, new List<GameObject> { beta }, 2f));
        Assert.True(Utils.CheckDistanceToList(root, new List<GameObject> { beta }, 2.01f));
    }

    [Fact]
    public void J15_ClampSignAndLinearFunctions()
    {
        // ClampValue bounds its input to [0, 1], and GetRawValue returns the sign, with 0 for 0.
        Assert.Equal(new[] { 0f, 0.5f, 1f }, new[] { UtilsMath.ClampValue(-1f, 0f, 1f), UtilsMath.ClampValue(0.5f, 0f, 1f), UtilsMath.ClampValue(3f, 0f, 1f) });
        Assert.Equal(new[] { -1f, 0f, 1f }, new[] { UtilsMath.GetRawValue(-3f), UtilsMath.GetRawValue(0f), UtilsMath.GetRawValue(0.2f) });
        // 2.5 of the input range 0 to 10 maps onto 0 to 100 as 25.
        Assert.Equal(25f, UtilsMath.LinearFunc(0f, 10f, 0f, 100f, 2.5f), 3);
        // Halfway along with exponent 2 gives 25 of 100, which equals 0.5 squared.
        Assert.Equal(25f, UtilsMath.LinearFuncPow(0f, 10f, 0f, 100f, 5f, 2f), 3);
        Assert.DoesNotContain("Error linear function!", log.ToString());
    }

    [Fact]
    public void LinearFunctionsOutsideTheirRangeWarnAndGiveZero()
    {
        // These three calls go out of range in different ways (input past the end, a reversed
        // range, a negative input to the power form); each returns 0 and logs the error once.
        Assert.Equal(0f, UtilsMath.LinearFunc(0f, 10f, 5f, 100f, 11f));
        Assert.Equal(0f, UtilsMath.LinearFunc(10f, 0f, 5f, 100f, 5f));
        Assert.Equal(0f, UtilsMath.LinearFuncPow(0f, 10f, 5f, 100f, -1f, 2f));
        // Splitting on the message gives one more piece than there are occurrences, so the count
        // here is 3.
        Assert.Equal(3, log.ToString().Split("Error linear function!").Length - 1);
    }

    [Fact]
    public void AngleHelpers()
    {
        Vector2 up = new Vector2(0f, 1f);
        // AngleDir gives 1 for a vector left of up or along it, and -1 for one to the right.
        Assert.Equal(new[] { 1f, -1f, 1f }, new[] { UtilsMath.AngleDir(up, new Vector2(-1f, 0f)), UtilsMath.AngleDir(up, new Vector2(1f, 0f)), UtilsMath.AngleDir(up, up) });
        Assert.Equal(-90f, UtilsMath.AngleDiff(up, new Vector2(1f, 0f)), 3);
        Assert.Equal(90f, UtilsMath.AngleDiff(Vector3.forward, new Vector3(1f, 0f, 0f), Vector3.up), 3);
        // 200 becomes -160, but 600 only becomes 240 and -600 becomes -240, so a single 360 is
        // added or subtracted.
        Assert.Equal(new[] { -160f, 240f, -240f }, new[] { UtilsMath.NormalizeAngle(200f), UtilsMath.NormalizeAngle(600f), UtilsMath.NormalizeAngle(-600f) });
        // The result is signed across the wrap: 350 to 10 is +20, and 10 to 350 is -20.
        Assert.Equal(new[] { 20f, -20f }, new[] { UtilsMath.SmallestDiffBetweenAngles(350f, 10f), UtilsMath.SmallestDiffBetweenAngles(10f, 350f) });
        Assert.Equal(90f, UtilsMath.CalculateAngle(new Vector3(1f, 1f, 0f), new Vector3(0f, 1f, 0f)), 2);
        Assert.Equal(315f, UtilsMath.CalculateAngle(Vector3.zero, new Vector3(1f, 1f, 0f)), 2);
    }
}
