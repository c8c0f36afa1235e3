/*
 * Drives the start screen, agreement, chapter list, level pages, settings tray and formula overlay
 * through a GameHost booted offline with seed 1 on this test's folder. Results are read from the
 * position-free screen text, from objects found by path, or from component state. Chapters also
 * ticks the agreement toggle and presses start, so it returns with the chapter cards showing. Run
 * ignores each command's reply, so a command that fails only shows up in a later assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DorraRo.AreaGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level select played through the start's GameHost.
[Collection("game")]
public class LevelSelectTests : World
{
    GameHost Boot() { return new GameHost(Folder, false, 1); }
    GameHost Chapters() { GameHost h = Boot(); Run(h, "tap Toggle", "tap Btn_Start", "wait 1"); return h; }
    static void Run(GameHost h, params string[] ls) { foreach (string l in ls) h.Command(l); }
    /// <summary>
    /// Escaping the part makes brackets, dots and parentheses in screen paths match literally.
    /// </summary>
    static int Count(string s, string part) { return Regex.Matches(s, Regex.Escape(part)).Count; }
    static bool Shown(string spec) { return GameHost.Find(spec) != null; }
    static string SpriteOf(string spec) { return GameHost.Find(spec).GetComponent<Image>().sprite.name; }
    static AudioSource[] Sources() { return GameLogic.Instance.Cls_AudioManager.GetComponents<AudioSource>(); }
    static RectTransform Rt(string spec) { return (RectTransform)GameHost.Find(spec).transform; }

    [Fact]
    public void MainPageShowsVersionAndAgreementToggle()
    {
        Boot();
        string s = Plain();
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", s);
        Assert.Contains("Toggle  [mj_gouxuan_di] (off)", s);
    }

    [Fact]
    public void TipsTextOpensAgreementAndStartNeedsToggle()
    {
        GameHost h = Boot();
        h.Command("tap Text_Tips");
        // The agreement's scroll content must be exactly as tall as the description text's
        // preferred height, so the whole text can be scrolled.
        Assert.Equal(GameHost.Find("Text_des").GetComponent<Text>().preferredHeight, Rt("Viewport/Content").sizeDelta.y);
        // Agreeing closes the panel but does not tick the toggle, so the following start press
        // only shows the confirmation tip and the chapter cards stay hidden.
        Run(h, "tap btn_Agree", "wait 0.1", "tap Btn_Start", "wait 0.5");
        Assert.False(Shown("UIAgreement"));
        Assert.Contains("\"请确认及勾选同意服务条款，即可进入游戏\"", Plain());
        Assert.True(Shown("Btn_Start") && !Shown("MjChapter_Element"));
    }

    [Fact]
    public void ChapterCardsWithScoresAndLocksAndBack()
    {
        GameHost h = Boot();
        // The windmill turns over time, so its z angle must differ after 0.2 s.
        float angle = GameHost.Find("Rt_FengChe").transform.localEulerAngles.z;
        h.Command("wait 0.2");
        Assert.NotEqual(angle, GameHost.Find("Rt_FengChe").transform.localEulerAngles.z);
        Run(h, "tap Toggle", "tap Btn_Start", "wait 1");
        string s = Plain();
        // On a new profile the first card shows 0 of 54 stars and the locked cards show their
        // thresholds, 30 and 60.
        Assert.Equal(3, Count(s, "/Btn_Chapter  ["));
        Assert.Contains("Txt_ChapterStartInfo  \"0/54\"", s);
        Assert.Contains("Txt_UnLockStar  \"30\"", s);
        Assert.Contains("Txt_UnLockStar  \"60\"", s);
        h.Command("tap Btn_Chapter#2");
        Assert.Contains("\"请先通关上一个章节，且星数达到30以上\"", Plain());
        Run(h, "tap Btn_Back", "wait 1");
        Assert.True(Shown("Btn_Start") && !Shown("MjChapter_Element"));
    }

    [Fact]
    public void LevelPagesWithLocksStarsCrownAndPageTurning()
    {
        GameHost h = Chapters();
        // Progress is seeded before the pages open: level 1 with 3 stars and a crown, level 2 with
        // 2. The page then shows 5 star sprites (3 + 2), one crown, 15 locks and level 3 as the
        // next level.
        MjLogicData.Instance.FnRefreshPlayerData(1, 1, 3, true);
        MjLogicData.Instance.FnRefreshPlayerData(1, 2, 2, false);
        Run(h, "tap Btn_Chapter#1", "wait 1");
        string s = Plain();
        Assert.Equal(2, Count(s, "Tr_PagePoint(Clone)"));
        Assert.Equal(15, Count(s, "/Img_Lock  ["));
        Assert.Equal(5, Count(s, "[gk_xingxing1]"));
        Assert.Equal(1, Count(s, "Img_Icon/Img_Crown"));
        Assert.Contains("Txt_Level  \"3\"", s);
        // The highlighted dot starts on page 1. A 400-unit drag left turns the page, moves the
        // highlight to dot 2 and settles the content at x = -1334.
        Assert.Equal("mj_fydiandian", SpriteOf("Tr_PagePoint(Clone)#1"));
        h.Command("tap Img_Icon#4");
        Assert.Contains("\"当前关卡未解锁\"", Plain());
        Run(h, "drag ScrollViewPage -400 0", "wait 1");
        Assert.Equal("mj_fydiandian", SpriteOf("Tr_PagePoint(Clone)#2"));
        Assert.Equal(-1334, Rt("ScrollViewPage/Content").anchoredPosition.x, 1);
    }

    [Fact]
    public void SettingsTraySlidesAndMutesSurviveRestart()
    {
        GameHost h = Boot();
        Run(h, "tap Btn_Setting", "wait 0.5");
        Assert.True(Vector3.Distance(Rt("Rt_ShowPos").position, Rt("Rt_SettingItems").position) < 1);
        Run(h, "tap Btn_Music", "tap Btn_Audio");
        // Every source on the audio manager must be muted, and there must be more than one.
        Assert.True(Sources().Length > 1 && Sources().All(a => a.mute));
        Run(h, "tap Btn_Setting", "wait 0.5");
        Assert.False(Shown("Rt_SettingItems"));
        // A restart on the same folder must read both mutes back, and the tray must show their
        // crossed-out marks.
        h.Command("quit");
        h = Boot();
        Assert.True(Sources().All(a => a.mute));
        Run(h, "tap Btn_Setting", "wait 0.5");
        Assert.True(Shown("Btn_Music/XieGun") && Shown("Btn_Audio/XieGun"));
    }

    [Fact]
    public void FormulaOverlayOpensSwitchesTabsAndCloses()
    {
        GameHost h = Chapters();
        h.Command("tap Rt_Top/Btn_Formula");
        Assert.True(Shown("FormulaElement/Img_GameRule/Txt_Rule") && !Shown("FormulaElement/Img_Formula"));
        // The rule text must have its placeholder replaced before it is shown.
        Assert.DoesNotContain("$InsteadSpace", Plain());
        h.Command("tap FormulaElement/Btn_Formula");
        Assert.True(Shown("FormulaElement/Img_Formula") && !Shown("FormulaElement/Img_GameRule"));
        h.Command("tap Btn_CloseFormula");
        Assert.False(Shown("FormulaElement"));
    }
}
