using System;
using System.IO;
using DorraRo;
using QFramework;
using QFramework.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial of chapter 1 level 1, played through the start's GameHost on a new profile.</summary>
[Collection("game")]
public class GuideTests : World
{
    /// <summary>What a player following the texts and fingers does, one entry per step, from step 1;
    /// a rocker is dragged by the finger's slide (start to end of the step's finger path), in two halves, since a drag
    /// starts at the rocker's centre and counts only while on it.</summary>
    static readonly string[] Player =
    {
        "tap M", "drag MjGameVirsualRockerElement 20 0", "wait 1;tap M", "wait 1;drag Img_GreenVrisualRocker",
        "tap M", "wait 1;tap M", "wait 1;drag Img_YellowVrisualRocker", "tap M", "wait 1;tap M",
        "drag Img_BlackVrisualRocker;tap M", "wait 2;tap M", "tap Btn_AreaShow", "tap Btn_CloseAreaShow",
        "wait 1;tap M", "wait 1;drag Img_BlueVrisualRocker", "drag Img_ToMagicVrisualRocker",
    };

    GameHost mHost;

    /// <summary>Counts the settlement results sent on the bus.</summary>
    class Results : QMonoBehaviour
    {
        public int Count;
        protected override void ProcessMsg(int eventId, QMsg msg) { Count++; }
    }

    void Do(string commands, int step = 0)
    {
        foreach (string c in commands.Split(';'))
        {
            string cmd = c.Replace("tap M", "tap NewPlayerGuideUI/Img_Mask");
            if (cmd.StartsWith("drag Img_"))
            {
                AreaGuideData d = AreaGuideDataControl.Instance.FnGetDataByChapterId(step);
                Vector3 v = (GameHost.Find(d.BeGuidedPath2).transform.position - GameHost.Find(d.BeGuidedPath1).transform.position) / 2;
                cmd += " " + (int)v.x + " " + (int)v.y;
                Assert.Equal("", mHost.Command(cmd));
            }
            Assert.Equal("", mHost.Command(cmd));
        }
    }

    void OpenLevel1()
    {
        mHost = new GameHost(Folder, false, 1);
        Do("wait 1;tap Toggle;tap Btn_Start;wait 1;tap Btn_Chapter#1;wait 1;tap Img_Icon#1;wait 1");
    }

    static string GuideText()
    {
        GameObject t = GameHost.Find("NewPlayerGuideUI/Rt_Content/Txt_Context");
        return t == null ? null : t.GetComponent<Text>().text;
    }

    static string StepText(int id) { return AreaGuideDataControl.Instance.FnGetDataByChapterId(id).GuideContent.Replace("\\n", "\n"); }

    void PlayGuide(int steps = 16)
    {
        OpenLevel1();
        Assert.Equal(StepText(1), GuideText());
        for (int i = 0; i < steps; i++)
        {
            Do(Player[i], i + 1);
            Assert.Equal(i + 2 <= 16 ? StepText(i + 2) : null, GuideText());
        }
        if (steps == 16) Do("wait 5");
    }

    [Fact]
    public void GuideRunsEveryStepThenTheLevelSettlesAndIsScored()
    {
        PlayGuide(15);
        Results results = new GameObject("Results").AddComponent<Results>();
        results.RegisterEvents(enuConsoleKey.MjGetResult);
        Do(Player[15], 16);
        UIManager.Instance.SendMsg(new QAreaGameMsg(Vector3.zero, (RectTransform)GameHost.Find("AreaGameUI").transform));
        Do("wait 5");
        Assert.Equal(1, results.Count);
        string screen = GameHost.Screen();
        Assert.Null(GameHost.Find("NewPlayerGuideUI"));
        Assert.Contains("MjGameEndUI/Rt_Star/Img_Grade3", screen);
        Assert.Equal("3", GameHost.Find("Txt_TotalStart").GetComponent<Text>().text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ScoredFirstLevelStartsWithoutGuide()
    {
        PlayGuide();
        OpenLevel1();
        Assert.NotNull(GameHost.Find("AreaGameUI/Rt_StartTitle"));
        Assert.Null(GameHost.Find("NewPlayerGuideUI"));
        Assert.Null(GameHost.Find("MjNewPlayerGuideElement"));
    }

    // The hit rule: a masked step's mask takes the press over what it covers, but lets its click-through hole pass.
    [Fact]
    public void Rule_TheMaskRefusesACoveredButtonAndLetsItsHoleThrough()
    {
        PlayGuide(9);
        Assert.Equal("nothing took the tap", mHost.Command("tap Btn_Stop"));
        Assert.Null(GameHost.Find("MjStopUI"));
        Vector3 piece = GameHost.Find("Rt_MagicPanel").transform.position;
        Assert.Equal("", mHost.Command("drag Img_BlackVrisualRocker -100 0"));
        Assert.Equal(piece.x - 100, GameHost.Find("Rt_MagicPanel").transform.position.x, 1);
    }
}
