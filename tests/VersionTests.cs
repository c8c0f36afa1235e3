/*
 * Runs a local version server over a folder and points the game at it through VERSION_SERVER_URL.
 * GameHosts then boot on a data subfolder, and the tests check the version on the main page, which
 * hotfix files land in the Android asset folder, what hotfix.json records and what the reply sets
 * in the player data. Serve must run before Boot. Dispose stops the server and clears the variable
 * before World deletes the folder.
 */
using System;
using System.IO;
using DorraRo.AreaGame;
using QFramework;
using QFramework.PerimeterGame;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Version check and hotfix against the stand-in version server, and the hotfix confirm panel.</summary>
[Collection("game")]
public class VersionTests : World
{
    VersionServer mServer;

    public override void Dispose()
    {
        mServer.Dispose();
        Environment.SetEnvironmentVariable("VERSION_SERVER_URL", null);
        base.Dispose();
    }

    string Android(string file) { return Path.Combine(Folder, "data/AssetBundles/Android", file); }

    /// <summary>The server holds ver, for this game or for another, with two hotfix files and one that leaves the folder.</summary>
    void Serve(string ver, string game = "11/11")
    {
        string srv = Path.Combine(Folder, "srv");
        Directory.CreateDirectory(Path.Combine(srv, ver));
        File.WriteAllText(Path.Combine(srv, ver, "a.bin"), "A");
        File.WriteAllText(Path.Combine(srv, ver, "b.bin"), "B");
        // The reply is keyed by game id, 11/11 by default. The third hotfix entry points two
        // levels up, outside the asset folder.
        File.WriteAllText(Path.Combine(srv, "version.json"), ("{'" + game + "':{'ver':'" + ver + "','tag':'" + ver
            + "','hotfixfiles':['a.bin','b.bin','../../out.bin'],'showgamebox':1,'adtype':2,'ad':1,'links':[{'name':'n','icon':'i','link':'l'}]}}").Replace('\'', '"'));
        mServer = VersionServer.Start(0, srv);
        Environment.SetEnvironmentVariable("VERSION_SERVER_URL", mServer.Url + "/info");
    }

    string Boot(bool reachable = true)
    {
        new GameHost(Path.Combine(Folder, "data"), reachable, 1).Command("wait 1");
        return Plain();
    }

    [Fact]
    public void NewerVersionDownloadsOnceBehindLoadingAndTakesTheReply()
    {
        Serve("1.0.0.12");
        Assert.Contains("Txt_Version  \"V.1.0.0.12\"", Boot());
        // During the download the loading panel shows a numeric percentage.
        Assert.Matches(@"^[\d.]+%$", GameHost.Find("UILoading/Text_jd").GetComponent<Text>().text);
        Assert.Equal("AB", File.ReadAllText(Android("a.bin")) + File.ReadAllText(Android("b.bin")));
        // The entry that points outside the folder must not be written into the data folder.
        Assert.False(File.Exists(Path.Combine(Folder, "data/out.bin")));
        Assert.Contains("\"1.0.0.12\"", File.ReadAllText(Android("hotfix.json")));
        MjLogicData d = MjLogicData.Instance;
        // The reply's adtype, ad, showgamebox and links fields must land in the player data, with
        // each link joined as name|icon|link.
        Assert.Equal((2, 1, true, "n|i|l"), (d.Int_AdType, d.Int_AdPlatform, d.Is_ShowGameBox, Const.list_postAppInfo[0]));
        File.Delete(Android("a.bin"));
        // With hotfix.json already at the served version, the next boot skips both loading and
        // downloading, so the deleted file is not fetched again.
        Assert.Contains("Txt_Version  \"V.1.0.0.12\"", Boot());
        Assert.Null(GameHost.Find("UILoading"));
        Assert.False(File.Exists(Android("a.bin")));
    }

    [Fact]
    public void FailedHotfixFileKeepsTheLocalVersionUntilItLands()
    {
        Serve("1.0.0.12");
        // With b.bin missing on the server, the local version and hotfix.json stay at 1.0.0.11. A
        // later boot picks up the update once the file exists.
        File.Delete(Path.Combine(Folder, "srv/1.0.0.12/b.bin"));
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Boot());
        Assert.Contains("\"1.0.0.11\"", File.ReadAllText(Android("hotfix.json")));
        File.WriteAllText(Path.Combine(Folder, "srv/1.0.0.12/b.bin"), "B");
        Assert.Contains("Txt_Version  \"V.1.0.0.12\"", Boot());
        Assert.Equal("B", File.ReadAllText(Android("b.bin")));
    }

    [Fact]
    public void SameVersionStartsAtOnce()
    {
        Serve("1.0.0.11");
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Boot());
        Assert.Null(GameHost.Find("UILoading"));
        Assert.False(File.Exists(Android("a.bin")));
        // At the same version the reply's fields are still applied.
        Assert.True(MjLogicData.Instance.Is_ShowGameBox);
    }

    [Fact]
    public void UnreachableOrServerDownStartsWithLocalVersion()
    {
        Serve("1.0.0.12");
        // The server is ignored when the game is offline. A reply keyed to another game and a
        // stopped server also leave the local version in place.
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Boot(false));
        mServer.Dispose();
        Serve("1.0.0.12", "12/12");
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Boot());
        mServer.Dispose();
        Assert.Contains("Txt_Version  \"V.1.0.0.11\"", Boot());
        Assert.Null(GameHost.Find("UILoading"));
        Assert.False(File.Exists(Android("a.bin")));
    }

    [Fact]
    public void HotFixCheckShowsVersionsAndRunsItsActions()
    {
        Serve("1.0.0.11");
        Boot(false);
        string done = "";
        // The confirm panel is opened directly with both versions. Tapping ok then no must run
        // OnOk and then OnCancel.
        UIMgr.OpenPanel<UIHotFixCheck>(UILevel.Const, new UIHotFixCheckData { Str_LocalVersion = "1.0.0.11", Str_ServerVersion = "1.0.0.12", OnOk = () => done += "ok", OnCancel = () => done += "no" });
        string s = Plain();
        Assert.Contains("text_client  \"本地版本:V.1.0.0.11\"", s);
        Assert.Contains("text_server  \"服务器版本:V.1.0.0.12\"", s);
        Assert.True(InputDriver.Tap(GameHost.Find("UIHotFixCheck/Img_Bg/btn_Ok")) && InputDriver.Tap(GameHost.Find("UIHotFixCheck/Img_Bg/btn_NO")));
        Assert.Equal("okno", done);
    }
}
