/*
 * Builds small object trees by hand and ticks the engine frame by frame to check components and
 * managers apart from the full start. It covers resource loading, asset bundles and their
 * dependencies, downloads, map setup and teardown, notch fitting, camera scaling, sprite
 * animation, UI effects, panel opening and file refresh. Run hosts a coroutine on a throwaway
 * AGShelter and gives it at most 500 frames with 5 ms sleeps, so work that waits on real time,
 * such as a download, has a bounded chance to finish.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using DorraRo.AreaGame;
using QFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("game")]
public class PartsTests : World
{
    /// <summary>
    /// World points this at the test's own temporary folder.
    /// </summary>
    static string P => Application.persistentDataPath;

    static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.Frame(); }

    static GameObject Ui(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // A null parent leaves the object at the root. Passing false keeps its local values.
        go.transform.SetParent(parent?.transform, false);
        return go;
    }

    static void Run(IEnumerator co)
    {
        bool done = false;
        Ui("Co").AddComponent<AGShelter>().StartCoroutine(Then(co, () => done = true));
        for (int i = 0; i < 500 && !done; i++) { EngineHost.Frame(); System.Threading.Thread.Sleep(5); }
    }

    /// <summary>
    /// Yielding the nested enumerator runs it to the end before done is called, so done marks the
    /// end of the whole coroutine.
    /// </summary>
    static IEnumerator Then(IEnumerator co, Action done) { yield return co; done(); }

    [Fact]
    public void ResourcesLoadByNameQueuedAndAfterCleanRes()
    {
        var r = ResourcesManager.Instance;
        Assert.Equal("TestObj", r.FnGetObjectByName("TestObj").name);
        // The queued async load must log its success line and instantiate a clone. After CleanRes,
        // loading by name must still work.
        r.FnLoadAsyncSomeObject();
        Frames(10);
        Assert.Contains("资源加载成功", EngineHost.LogLines);
        Assert.NotNull(GameObject.Find("TestObj(Clone)"));
        r.CleanRes();
        Assert.Equal("TestObj", r.FnGetObjectByName("TestObj").name);
    }

    static void Bundle(string name, string body = "")
    {
        string f = Util.DataPath + name;
        Directory.CreateDirectory(Path.GetDirectoryName(f));
        // Each bundle file is a JSON object that names itself. Single quotes become double quotes
        // so the bodies can be written inline.
        File.WriteAllText(f, ("{'name':'" + name + "'" + body + "}").Replace('\'', '"'));
    }

    static string Loaded() { return string.Join(",", AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name).OrderBy(n => n)); }

    [Fact]
    public void Bundles_FontKeptOthersUnloaded()
    {
        // Unloading everything first means Loaded reflects only this test's bundles.
        foreach (AssetBundle b in AssetBundle.GetAllLoadedAssetBundles()) b.Unload(false);
        string o = P.Replace('\\', '/') + "/out/";
        // The manifest makes ui/panel depend on font/main and tex/common.
        Bundle("StreamingAssets", ",'manifest':{'ui/panel':{'dependencies':['font/main','tex/common']}}");
        Bundle("font/main");
        Bundle("tex/common");
        Bundle("ui/panel", ",'assets':[{'name':'" + o + "b/a.txt','text':'hello'}]");
        var m = new LoadAssetBundleManager();
        AssetBundle ab = m.FnLoadAssetBundleByPath("ui/panel");
        Assert.Equal("hello", ((TextAsset)ab.LoadAsset("a")).text);
        ab.Unload(true);
        m.FnLoadAssetBundleByPath("ui/panel").Unload(false);
        // After two panel loads, font/main appears once but tex/common twice. Clearing
        // dependencies must then keep only the font bundle.
        Assert.Equal("font/main,tex/common,tex/common", Loaded());
        m.FnClearDependsAssetBundle();
        Assert.Equal("font/main", Loaded());
        // The manifest coroutine must write the panel's asset to the absolute path named in the
        // bundle.
        Run(m.FnGetManifestBundle("ui/panel"));
        Assert.Equal("hello", File.ReadAllText(o + "b/a.txt"));
    }

    [Fact]
    public void DownloadWritesTheFileWithProgressAndNoneOnAnError()
    {
        string dir = P + "/srv", dest = dir + ".bin";
        byte[] data = new byte[50000];
        new System.Random(1).NextBytes(data);
        File.WriteAllBytes(Directory.CreateDirectory(dir + "/v1").FullName + "/big.bin", data);
        string got = null;
        Action<string> onProgress = p => got = p;
        // The progress event is private and static, so the handler is attached by reflection
        // through its add method.
        typeof(DownLoadFile).GetEvent("OnDownloadProgressEvent", BindingFlags.NonPublic | BindingFlags.Static).GetAddMethod(true).Invoke(null, new object[] { onProgress });
        using (VersionServer s = VersionServer.Start(0, dir))
        {
            Run(DownLoadFile.DownLoadUnity(s.Url + "/v1/big.bin", dest));
            Run(DownLoadFile.DownLoadUnity(s.Url + "/v1/none.bin", dir + ".none"));
        }
        Assert.Equal(data, File.ReadAllBytes(dest));
        // The 50000 bytes show as 0.05M in both the log and the handler's last value.
        Assert.Contains("已下载 0.05M / 0.05M", EngineHost.LogLines);
        Assert.Equal("已下载 0.05M / 0.05M", got);
        // The request for a file the server lacks must leave no file at its destination.
        Assert.False(File.Exists(dir + ".none"));
    }

    [Fact]
    public void MapAndScene()
    {
        GameObject root = Ui("Map");
        root.AddComponent<MapMono>();
        GameObject floor = Ui("Floor", Ui("Scene", root));
        var nav = floor.AddComponent<UnityEngine.AI.NavMeshSurface>();
        floor.AddComponent<BreakNavigation>();
        Animator idle = Ui("Idle", root).AddComponent<Animator>();
        Map map = new Map();
        map.InitGos(root);
        map.Init(MapInfo.Instance.cls_MapData = new MapData());
        // Init builds the floor's nav mesh exactly once, and the idle animator is gone by the next
        // frame. The == null check uses Unity's equality for destroyed objects.
        Assert.Equal(new[] { "BuildNavMesh" }, nav.calls);
        Frames(1);
        Assert.True(idle == null);
        map.FnClrenMapInfo();
        Frames(1);
        // Clearing the map must remove the nav data after the build.
        Assert.Equal(new[] { "BuildNavMesh", "RemoveData" }, nav.calls);
        GameObject bare = Ui("Map");
        // This map's floor has no surface and no extra objects. Init and clear only need to run
        // through without throwing.
        Ui("Floor", Ui("Scene", bare));
        bare.AddComponent<MapMono>();
        Map bareMap = new Map();
        bareMap.InitGos(bare);
        bareMap.Init(new MapData());
        bareMap.FnClrenMapInfo();
        GameObject scene = Ui("Scene");
        MeshRenderer rock = Ui("Rock", scene).AddComponent<MeshRenderer>(), top = Ui("Top").AddComponent<MeshRenderer>();
        rock.sharedMaterial = top.sharedMaterial = new Material(Shader.Find("Standard"));
        scene.AddComponent<SceneMono>();
        Frames(1);
        // Batching must also cover Top, a renderer outside the scene's tree.
        Assert.True(rock.isPartOfStaticBatch && top.isPartOfStaticBatch);
    }

    [Fact]
    public void NotchFit_DeltasPerSide()
    {
        var rt = (RectTransform)Ui("Top").transform;
        rt.anchoredPosition = new Vector2(10, 20);
        rt.gameObject.AddComponent<NotchFitBind>();
        Screen.safeArea = new Rect(0, 0, 1234, 700);
        Frames(1);
        // A 1234 × 700 safe area shifts (10, 20) by (-100, -50) to (-90, -30).
        Assert.Equal(new Vector2(-90, -30), rt.anchoredPosition);
        var gone = (RectTransform)Ui("Gone").transform;
        gone.gameObject.AddComponent<NotchFitBind>();
        // Destroy takes effect at the end of the frame, so gone still gets one fit from (0, 0) to
        // (-100, -50) and is left alone after that.
        UnityEngine.Object.Destroy(gone.gameObject);
        Frames(1);
        Screen.safeArea = new Rect(0, 0, 1334, 700);
        Frames(1);
        // The width is back to 1334 and x returns to 10. Deltas apply to the starting position
        // rather than adding up, and y keeps its height-based -30.
        Assert.Equal(new Vector2(10, -30), rt.anchoredPosition);
        Assert.Equal(new Vector2(-100, -50), gone.anchoredPosition);
        NotchCheck n = NotchCheck.Instance;
        Rect r = new Rect(44, 21, 2000, 1100);
        // In a 2100 × 1125 screen: top 1125 - (21 + 1100) = 4, bottom -21, left -44, right 2100 -
        // (44 + 2000) = 56.
        Assert.Equal(new[] { 4f, -21f, -44f, 56f }, new Func<Rect, float, float, float>[] { n.CalcDeltaTop, n.CalcDeltaBottom, n.CalcDeltaLeft, n.CalcDeltaRight }.Select(f => f(r, 2100, 1125)));
    }

    static float Fov(int w, int h)
    {
        // A fresh 60-degree camera gets CameraScale and one frame at this screen size.
        Screen.width = w;
        Screen.height = h;
        Camera cam = new GameObject("Cam").AddComponent<Camera>();
        cam.fieldOfView = 60;
        cam.gameObject.AddComponent<CameraScale>();
        Frames(1);
        return cam.fieldOfView;
    }

    [Fact]
    public void CameraScale_TallVsWide()
    {
        // The 1334 × 750 and 2436 × 1125 screens keep 60 degrees, while the squarer 2048 × 1536
        // screen widens to 80.
        Assert.Equal(60f, Fov(1334, 750), 3);
        Assert.Equal(60f, Fov(2436, 1125), 3);
        Assert.Equal(80f, Fov(2048, 1536), 3);
    }

    static ImageAnimation Anim(bool loop)
    {
        GameObject go = new GameObject("Anim", typeof(Image));
        // The object stays inactive while the fields are set, so the component starts with them in
        // place.
        go.SetActive(false);
        ImageAnimation a = go.AddComponent<ImageAnimation>();
        a.lSprites = new[] { 3, 1, 2 }.Select(i => Sprite.Blank("f_" + i, 1, 1)).ToList();
        a.flt_speed = 0;
        a.isLoop = loop;
        a.isVanish = !loop;
        go.SetActive(true);
        return a;
    }

    [Fact]
    public void ImageAnimation_LoopAndVanish()
    {
        ImageAnimation a = Anim(true);
        string seen = "";
        for (int i = 0; i < 4; i++) { Frames(1); seen += a.GetComponent<Image>().sprite.name; }
        // The sprites are listed out of name order. The expected run follows name order f_1, f_2,
        // f_3, one step per frame at speed 0, starting from f_2 and wrapping.
        Assert.Equal("f_2f_3f_1f_2", seen);
        ImageAnimation b = Anim(false);
        Frames(2);
        Assert.True(b.gameObject.activeSelf);
        Frames(1);
        // A non-looping animation stays visible for two frames and hides itself on the third.
        Assert.False(b.gameObject.activeSelf);
    }

    [Fact]
    public void FlickerMeteorRotationAndShelterEffects()
    {
        Image flick = Ui("Flick").AddComponent<Image>(), star = Ui("Star").AddComponent<Image>();
        flick.gameObject.AddComponent<UIAlphaFlicker>();
        star.gameObject.AddComponent<UIAreaGameLiuXing>();
        Transform rot = Ui("Rot").AddComponent<UIRotationZ>().transform;
        GameObject sh = Ui("Shelter");
        // Both 1×1 boxes sit at the origin, so they overlap, and the shelter must end up hidden.
        sh.AddComponent<BoxCollider2D>().size = Ui("Hit").AddComponent<BoxCollider2D>().size = Vector2.one;
        sh.AddComponent<AGShelter>();
        float top = 0;
        for (int i = 0; i < 400; i++) { Frames(1); top = Math.Max(top, star.color.a); }
        Assert.InRange(flick.color.a, 0f, 0.99f);
        // The rotation is 100 degrees per second over 400 frames, wrapped to 0–360.
        Assert.Equal(100f * 400 * Time.deltaTime % 360, rot.localEulerAngles.z, 1);
        Assert.InRange(top, 0.9f, 1f);
        Assert.False(sh.activeSelf);
    }

    [Fact]
    public void PanelsByName_FilesToNew()
    {
        string cfg = "/AssetBundles/Android/asset_bindle_config.bin";
        // A booted host supplies the UI manager that the panels open under.
        new GameHost(P, false, 1).Command("wait 1");
        var u = UIMonoManager.Instance;
        u.FnOpenUI("LoadingPanelUI");
        Assert.Equal("加载中", GameHost.Find("LoadingPanelUI").GetComponent<LoadingPanelUI>().Txt_Content1.text);
        u.FnOpenUI("AreaTestUI", 1);
        Assert.NotNull(GameHost.Find("AreaTestUI").GetComponent<AreaTestUI>().LevelDropdown);
        u.FnHideUI("LoadingPanelUI");
        Assert.Null(GameHost.Find("LoadingPanelUI"));
        // A stale config file must be overwritten with the streaming assets copy, byte for byte.
        File.WriteAllText(P + cfg, "old");
        GameLogic g = GameLogic.Instance;
        g.FnUpdateFileToNew();
        Assert.Equal(File.ReadAllBytes(Application.streamingAssetsPath + cfg), File.ReadAllBytes(P + cfg));
        // The refreshed version string is 1.2.0. followed by the platform id.
        Assert.Equal("1.2.0." + g.Cls_PlatformSetting.Int_PostPlatformId, MjLogicData.Instance.Str_Version);
        Assert.Empty(EngineHost.Errors);
    }
}
