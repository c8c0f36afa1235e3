/*
 * Boots a GameHost offline with seed 1 on this test's folder and checks what the start leaves
 * behind: main page, tips layer, background music, the copied asset config and analytics log
 * lines. It also checks tip stacking, fading and reuse, and level events. Start waits one second
 * after creating the host. Shown counts screen lines whose quoted text is exactly the given text.
 */
using System;
using System.IO;
using System.Linq;
using QFramework;
using QFramework.Example;
using UnityEngine;
using Xunit;

/// <summary>Start-up, tips and analytics, played through the start's GameHost on a new profile.</summary>
[Collection("game")]
public class StartTests : World
{
    GameHost Start()
    {
        GameHost host = new GameHost(Folder, reachable: false, seed: 1);
        host.Command("wait 1");
        return host;
    }

    static int Shown(string text) { return Plain().Split('\n').Count(l => l.EndsWith("\"" + text + "\"")); }

    [Fact]
    public void OfflineStartOpensLevelSelectWithMusicAndSendsStartGameOnce()
    {
        Start();
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Plain());
        Assert.NotNull(GameHost.Find("UIRoot/PopUI/UITips"));
        Assert.NotNull(UIMonoManager.Instance);
        AudioSource bg = GameLogic.Instance.Cls_AudioManager.GetComponent<AudioSource>();
        Assert.True(bg.isPlaying && bg.loop && !bg.mute);
        Assert.Equal("Audio_BgMain", bg.clip.name);
        Assert.True(File.Exists(Path.Combine(Folder, "AssetBundles/Android/asset_bindle_config.bin")));
        Assert.Single(EngineHost.LogLines, "[Umeng] Event StartGame");
        Assert.Empty(EngineHost.Errors);
        // A second start on the same folder must log no StartGame event, so it is sent only once
        // per profile.
        Start().Command("quit");
        Assert.DoesNotContain("[Umeng] Event StartGame", EngineHost.LogLines);
    }

    [Fact]
    public void TipsStackFadeAndAreReused()
    {
        GameHost host = Start();
        const string tip = "请确认及勾选同意服务条款，即可进入游戏";
        for (int i = 0; i < 6; i++) host.Command("tap Btn_Start");
        // Six fast presses leave between 2 and 5 tips visible, and the layer holds at most 5 tip
        // objects.
        Assert.InRange(Shown(tip), 2, 5);
        Assert.Equal(5, GameHost.Find("UIRoot/PopUI/UITips").transform.childCount);
        host.Command("wait 4");
        // After 4 s every tip has faded, and a new tip still shows on the following frame.
        Assert.Equal(0, Shown(tip));
        UITips.action_AddTips("新的提示");
        EngineHost.Frame();
        Assert.Equal(1, Shown("新的提示"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void UmengGetsLevelEventsOnceAndPauseResumeQuit()
    {
        GameHost host = Start();
        UIManager.Instance.SendMsg(new QMjLevelMsg("InTheFirstPass"));
        // The same level event sent twice is logged once.
        UIManager.Instance.SendMsg(new QMjLevelMsg("InTheFirstPass"));
        host.Command("pause");
        host.Command("resume");
        host.Command("quit");
        Assert.Single(EngineHost.LogLines, "[Umeng] Event InTheFirstPass");
        // Pause, resume and quit must map to these three lifecycle calls in this order.
        Assert.Equal(new[] { "onPause", "onResume", "onKillProcess" },
            EngineHost.LogLines.Where(l => l.StartsWith("[Umeng] on")).Select(l => l.Substring(8)));
        Start();
        UIManager.Instance.SendMsg(new QMjLevelMsg("InTheFirstPass"));
        // After a restart on the same folder the event is not logged again.
        Assert.DoesNotContain("[Umeng] Event InTheFirstPass", EngineHost.LogLines);
    }
}
