/*
 * Plays level 2 of chapter 1 through GameHost text commands (tap, drag, wait, pause, resume) and
 * checks what the screen shows, which sprites are set and what MjLogicData saved. Every test
 * starts with Open, which builds a new host, so no test relies on screens left by another. Totals
 * are injected with Hit instead of steering the piece into real stars, and Settle then ends the
 * round by moving the piece into the shape. Some tests change shared singletons
 * (MjLogicData.Instance, EngineHost.Settings); the "game" collection makes xUnit run them one at a
 * time with other classes in that collection.
 */
using System.Linq;
using System.Reflection;
using DorraRo.AreaGame;
using QFramework;
using QFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Playing a level through the start's GameHost, then the rules it rests on.
// Exact totals are fed the way a star reports its contact: its QAreaGameMsg to the UIManager.
[Collection("game")]
public class AreaGameTests : World
{
    /// <summary>
    /// Host of the running test, replaced by each Open; the static helpers below use GameHost.Find,
    /// so they read whatever the current host shows.
    /// </summary>
    GameHost h;
    /// <summary>
    /// The stick the drag commands move; the piece (Rt_MagicPanel) follows it, as the range test
    /// checks.
    /// </summary>
    const string Pad = "MjGameVirsualRockerElement";

    /// <summary>Level 1 scored, chapter 1 open, level 2 (the 48 rect, special tolerances 70/80/90%) started.</summary>
    void Open()
    {
        h = new GameHost(Folder, false, 1);
        Run("tap Toggle", "tap Btn_Start", "wait 1");
        MjLogicData.Instance.FnRefreshPlayerData(1, 1, 3, true);
        Run("tap Btn_Chapter#1", "wait 1", "tap Img_Icon#2", "wait 1");
    }
    /// <summary>
    /// Any reply other than an empty string fails the test, and xUnit reports that reply as the
    /// actual value.
    /// </summary>
    void Run(params string[] ls) { foreach (string l in ls) Assert.Equal("", h.Command(l)); }
    static bool Shown(string spec) { return GameHost.Find(spec) != null; }
    static string Text(string spec) { return GameHost.Find(spec).GetComponent<Text>().text; }
    static string Sprite(string spec) { return GameHost.Find(spec).GetComponent<Image>().sprite.name; }
    static Vector3 Piece() { return GameHost.Find("Rt_MagicPanel").transform.position; }
    /// <summary>
    /// Positions of every active star joined into one string, so one comparison catches any star
    /// that moved, appeared or vanished between two snapshots.
    /// </summary>
    static string Stars() { return string.Join(";", EngineHost.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<AGStarBase>() != null).Select(g => g.transform.position)); }
    /// <summary>
    /// Sends the contact message with the collider image's transform, the named star under the star
    /// manager and the given score, so the total rises by exactly score without a real contact.
    /// </summary>
    static void Hit(float score, string star = "AGStarGreen")
    {
        Transform mgr = GameHost.Find("AreaGameUI").GetComponent<AreaGameUI>().AreaGameStarMgrElement.transform;
        UIManager.Instance.SendMsg(new QAreaGameMsg(GameHost.Find("Img_MagicColliderImage").transform, mgr.Find(star).GetComponent<AGStarBase>(), score));
    }
    /// <summary>Drags the pad until the piece's centre is in the shape's frame (in two halves when one drag would leave
    /// the screen; after a first drag the shape's preview takes 0.3 s to hide), and lets the end panel come.</summary>
    void Settle()
    {
        // For example, a piece at (200, 150) gives d = (900, 50); 900 is over 600, so it drags
        // twice by (450, 25), waiting 0.4 s between drags so the 0.3 s preview has hidden. The
        // final wait of 6 s leaves time for the end panel.
        Vector3 d = new Vector3(1100, 200) - Piece();
        if (d.x > 600) Run($"drag {Pad} {d.x / 2} {d.y / 2}", "wait 0.4", $"drag {Pad} {d.x / 2} {d.y / 2}", "wait 6");
        else Run($"drag {Pad} {d.x} {d.y}", "wait 6");
    }
    /// <summary>The centre the start's screen prints for the first line that ends with what.</summary>
    static Vector2 At(string what)
    {
        // Takes the text after '@' up to the next space and splits it at the comma, so a line
        // holding "@640,360 " gives (640, 360).
        string[] xy = GameHost.Screen().Split('\n').First(l => l.EndsWith(what)).Split('@')[1].Split(' ')[0].Split(',');
        return new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
    }
    /// <summary>
    /// Needs exactly "mm:ss": "04:53" gives 4 * 60 + 53 = 293.
    /// </summary>
    static int Seconds(string mmss) { return int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3)); }
    /// <summary>
    /// Counts how many of the three grade images show the lit sprite, giving 0 to 3.
    /// </summary>
    static int Grade() { return Enumerable.Range(1, 3).Count(i => Sprite("MjGameEndUI/Rt_Star/Img_Grade" + i) == "js_xingxing1"); }

    [Fact]
    public void FirstDragStartsStarsACaughtStarScoresAndSettlingSaves()
    {
        Open();
        Assert.True(Shown("AreaGameUI/Rt_StartTitle"));
        Assert.Equal("8cm", Text("AreaShowElement/Rt_ShowPos/Img_Level/ImaginaryLine/Txt_Width"));
        // A 10-pixel drag is the first move; it must hide the start title and the shape preview
        // and start the stars.
        Run($"drag {Pad} 10 0", "wait 1");
        Assert.False(Shown("AreaGameUI/Rt_StartTitle") || Shown("AreaShowElement"));
        GameObject star = GameHost.Find("AGStarGreen(Clone)");
        string size = star.transform.Find("Txt_Size").GetComponent<Text>().text, unit = star.transform.Find("Txt_Unit").GetComponent<Text>().text;
        float x = At("[mj_star_green]").x;
        // Lines the piece's x up with the green star's so the star reaches it; after 5 s the panel
        // must show exactly that star's size and unit.
        Run($"drag {Pad} {x - At("[mj_mofazhen]").x} 0");
        Assert.Equal(x, At("[mj_mofazhen]").x, 1);
        Run("wait 5");
        Assert.Equal(size + unit, Text("Rt_MagicPanel/Txt_Score"));
        // Adds the rest to reach a total of 46, above 90% of 48 (43.2), so the grade is 3.
        Hit(46 - float.Parse(size));
        Settle();
        Assert.Equal(3, Grade());
        Assert.Equal(3, MjLogicData.Instance.PlayerDataList.Find(x => x.Chapter == 1 && x.Level == 2).Score);
        // 6 is the 3 stars set for level 1 in Open plus the 3 earned here.
        Assert.Equal("6", Text("Txt_TotalStart"));
    }

    [Fact]
    public void EndPanelShowsSuccessOrFailureAndItsButtonsLead()
    {
        Open();
        // An exact 48 gives 3 stars and the crown; the level after it uses the triangle, and
        // settling it with no score fails with the triangle tip.
        Hit(48);
        Settle();
        Assert.Equal(3, Grade());
        Assert.Equal("mj_tg_wmgg", Sprite("Rt_Success/Img_Success"));
        Assert.True(Shown("Rt_Crown/Icon") && Shown("Btn_NextLevel"));
        Run("tap Btn_NextLevel", "wait 1");
        Assert.True(Shown("AreaShowElement/Rt_ShowPos/Img_Level") && Shown("Rt_AreaScope/AreaShape_Triangle(Clone)"));
        Settle();
        Assert.Equal(0, Grade());
        Assert.Equal("tips_triangle", Sprite("Rt_Failure/Rt_TipsPos/Img_Tips"));
        Assert.False(Shown("Btn_NextLevel") || Shown("Rt_Success"));
        // Retry must restart the same level at its start title and close the end panel.
        Run("tap Btn_Retry", "wait 1");
        Assert.True(Shown("AreaGameUI/Rt_StartTitle") && !Shown("MjGameEndUI"));
        Settle();
        Run("tap MjGameEndUI/Rt_Buttons/Btn_SelectLevel", "wait 1");
        Assert.False(Shown("AreaGameUI") || Shown("MjGameEndUI"));
        Assert.True(Shown("MjLevel_Element"));
    }

    [Fact]
    public void PauseFreezesStarsContinueResumesAndMarksFollowTheButtons()
    {
        Open();
        Run($"drag {Pad} 10 0", "wait 2", "tap Btn_Stop");
        string stars = Stars();
        Run("wait 1");
        Assert.Equal(stars, Stars());
        Run("tap MjStopUI/Img_Bg/Btn_Sound");
        Assert.True(Shown("Btn_Sound/XieGun") && !Shown("Btn_Music/XieGun"));
        // Music is turned on and Sound is tapped again, so each button toggles only its own mark.
        Run("tap MjStopUI/Img_Bg/Btn_Music", "tap Btn_Sound");
        Assert.True(!Shown("Btn_Sound/XieGun") && Shown("Btn_Music/XieGun"));
        Run("tap Btn_Continue", "wait 0.5");
        Assert.False(Shown("MjStopUI"));
        Assert.NotEqual(stars, Stars());
    }

    [Fact]
    public void StaminaIsSpentRecoveredAndRefilledByVideo()
    {
        Open();
        Settle();
        Run("tap MjGameEndUI/Rt_Buttons/Btn_SelectLevel", "wait 1");
        Assert.Equal("4/5", Text("Txt_Physical"));
        Assert.Equal("04:5", Text("Txt_PhysicalCountDown").Substring(0, 4));
        int left = Seconds(Text("Txt_PhysicalCountDown"));
        // Time still counts while the host is paused: 60 s, then 100 s paused, must take 160 s
        // (within 2 s) off the countdown.
        Run("wait 60", "pause", "wait 100", "resume");
        Assert.InRange(left - 160 - Seconds(Text("Txt_PhysicalCountDown")), -2, 2);
        // Another 140 s completes the recovery begun at the start, giving 5/5.
        Run("pause", "wait 140", "resume");
        Assert.Equal("5/5", Text("Txt_Physical"));
        for (int i = 0; i < 5; i++) MjLogicData.Instance.FnConsumePhysical();
        // With no stamina the level does not open; the recovery panel shows instead.
        Run("tap Img_Icon#2", "wait 1");
        Assert.False(Shown("AreaGameUI"));
        Assert.Equal("0/5", Text("MjPhysicalRecoveryUI/Img_Bg/Rt_Physical/Txt_PhysicalInfo"));
        // Without an ad platform and a network the video only gives the no-video notice; with both
        // set, one video adds the shown x2.
        Run("tap Btn_PlayVideo");
        Assert.True(Shown("Tr_NoVideo"));
        MjLogicData.Instance.Int_AdPlatform = 1;
        EngineHost.Settings.InternetReachable = true;
        Run("tap Btn_Close", "tap Btn_AddPhysical", "wait 0.1");
        Assert.Equal("x2", Text("Txt_GetPhysicalNum"));
        Run("tap Btn_PlayVideo");
        Assert.False(Shown("MjPhysicalRecoveryUI"));
        Assert.Equal("2/5", Text("Txt_Physical"));
    }

    [Fact]
    public void DetailAnswerPausesShowsTheAnswerAndClosingResumes()
    {
        Open();
        Run($"drag {Pad} 10 0", "wait 2", "tap Btn_DetailedAnswer");
        Assert.Equal("answer_rect", Sprite("DetailAnswerElement/Img_DetailAnswer"));
        string stars = Stars();
        Run("wait 1");
        Assert.Equal(stars, Stars());
        Run("tap Btn_CloseDetailAnswer", "wait 0.5");
        Assert.False(Shown("DetailAnswerElement"));
        Assert.NotEqual(stars, Stars());
    }

    // Rules: level 2 (FbId 102) grades by the special tolerances 70/80/90% of 48; the crown needs (int)total == 48.
    [Fact]
    public void Rule_GradeByToleranceAndCrownByWholeParts()
    {
        Open();
        // With 70/80/90% of 48 at 33.6, 38.4 and 43.2: 43.5 and 38.5 and 34 just clear a step and
        // 33 misses the lowest. 43.5 gets no crown, as (int)43.5 is 43. 48.5 grades 0 and gets no
        // crown, though its whole part is 48. Retry resets the total before each case.
        foreach (var (total, grade, crown) in new[] { (48f, 3, true), (43.5f, 3, false), (38.5f, 2, false), (34f, 1, false), (33f, 0, false), (48.5f, 0, false) })
        {
            Hit(total);
            Settle();
            Assert.Equal((grade, crown), (Grade(), Shown("Rt_Crown/Icon")));
            Run("tap Btn_Retry", "wait 1");
        }
    }

    [Fact]
    public void Rule_ATotalOverAHundredExplodes()
    {
        Open();
        Run($"drag {Pad} 10 0", "wait 1");
        // A total of exactly 100 is not over the limit, so the collider stays; 0.01 more makes
        // 100.01 and must destroy it and give grade 0.
        Hit(100);
        Run("wait 3");
        Assert.True(Shown("Img_MagicColliderImage"));
        Hit(0.01f);
        Run("wait 4");
        Assert.False(Shown("Img_MagicColliderImage"));
        Assert.Equal(0, Grade());
    }

    [Fact]
    public void Rule_AZeroStarExplodes()
    {
        Open();
        Run($"drag {Pad} 10 0", "wait 1");
        // A black star worth 0 also destroys the collider, and the panel then reads 0cm².
        Hit(0, "AGStarBlack");
        Run("wait 4");
        Assert.False(Shown("Img_MagicColliderImage"));
        Assert.Equal("0cm²", Text("Rt_MagicPanel/Txt_Score"));
        Assert.Equal(0, Grade());
    }

    [Fact]
    public void Rule_SpawnDecayStopsAtTheRatioOfTheLevelsDifficulty()
    {
        Open();
        AreaGameStarMgrElement mgr = GameHost.Find("AreaGameUI").GetComponent<AreaGameUI>().AreaGameStarMgrElement;
        mgr.FnInitStartGenerate(AreaGame_Unit.cm, 2, 2, 48);
        // Reads the private mGenerateReduceNum by reflection, since the manager does not expose
        // it.
        Assert.Equal(4000 / 500, typeof(AreaGameStarMgrElement).GetField("mGenerateReduceNum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mgr));
    }

    [Fact]
    public void Rule_ThePieceStaysInItsRange()
    {
        Open();
        // A large drag stops at (120, 100); from there, +300, +350 would reach (420, 450), but y
        // stops at 300.
        Run($"drag {Pad} -600 -300");
        Assert.Equal(new Vector3(120, 100), Piece());
        Run($"drag {Pad} 300 350");
        Assert.Equal(new Vector3(420, 300), Piece());
    }

    [Fact]
    public void Rule_CountdownIsMinutesAndSecondsLeft()
    {
        Open();
        // Leaves the level through the pause menu, then spends one point so the recovery timer
        // runs.
        Run("tap Btn_Stop", "tap Btn_SelectLevel", "wait 1");
        MjLogicData.Instance.FnConsumePhysical();
        Run("pause", "wait 291", "resume");
        int t = (int)MjLogicData.Instance.PhysicalRecoverTimer;
        // After 291 s the timer must have 7 to 9 whole seconds left, and the countdown must print
        // them as 00:0t.
        Assert.InRange(t, 7, 9);
        Assert.Equal("00:0" + t, Text("Txt_PhysicalCountDown"));
    }
}
