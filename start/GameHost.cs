using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game, and no more: builds the first scene's object, runs the frames, takes typed
/// commands and prints the screen.
/// </summary>
public class GameHost
{
    public GameObject SceneObject;
    // The app is away (between pause and resume): no frames run.
    bool mAway;

    /// <summary>Starts a new run: the engine's world cleared, the first scene's object built, the first frames run.</summary>
    public GameHost(string dataFolder, bool reachable, int seed)
    {
        EngineHost.Reset();
        EngineHost.Settings.PersistentDataPath = dataFolder;
        EngineHost.Settings.InternetReachable = reachable;
        UnityEngine.Random.InitState(seed);
        // The scene's object: GameLogic disabled, as in the scene; VersionCheck enables it.
        SceneObject = new GameObject("Main");
        SceneObject.SetActive(false);
        SceneObject.AddComponent<GameLogic>().enabled = false;
        SceneObject.AddComponent<QFramework.PerimeterGame.VersionCheck>();
        SceneObject.AddComponent<UmengAndroidLifeCycleCallBack>();
        SceneObject.SetActive(true);
        EngineHost.Run(1);
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        int errors = EngineHost.Errors.Count;
        string result;
        switch (words[0])
        {
            case "wait":
                float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                if (mAway) EngineHost.Away(seconds);
                else EngineHost.Run(seconds);
                result = "";
                break;
            case "screen":
                result = Screen();
                break;
            case "tap":
            case "drag":
                if (mAway) return "the app is away";
                GameObject go = Find(words[1]);
                if (go == null) return "no active object " + words[1];
                bool taken = words[0] == "tap" ? InputDriver.Tap(go)
                    : InputDriver.Drag(go, new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                EngineHost.Run(0.1f);
                result = taken ? "" : "nothing took the " + words[0];
                break;
            case "pause":
            case "resume":
                mAway = words[0] == "pause";
                EngineHost.ApplicationPause(mAway);
                if (!mAway) EngineHost.Run(0.1f);
                result = "";
                break;
            case "quit":
                EngineHost.ApplicationQuit();
                result = "";
                break;
            default:
                return "commands: wait <seconds>, screen, tap <object>, drag <object> <dx> <dy>, pause, resume, quit";
        }
        foreach (string e in EngineHost.Errors.Skip(errors)) result += "\n" + e;
        return result.Trim('\n');
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    /// <summary>An object by name or path suffix, with #n for the n-th of several (from 1).</summary>
    public static GameObject Find(string spec)
    {
        int n = 1;
        int hash = spec.LastIndexOf('#');
        if (hash > 0)
        {
            n = int.Parse(spec.Substring(hash + 1));
            spec = spec.Substring(0, hash);
        }
        GameObject[] found = EngineHost.AllObjects().Where(g => g.activeInHierarchy)
            .Where(g => { string p = PathOf(g.transform); return p == spec || p.EndsWith("/" + spec); }).ToArray();
        return n <= found.Length ? found[n - 1] : null;
    }

    /// <summary>
    /// Every active object that shows something or takes a drag, by path, with its centre and size in screen pixels, its
    /// text, sprite, toggle state, whether it takes a tap or a drag and what it plays; in drawing order, so what an
    /// opaque image over the whole screen hides is left out.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        Vector3[] corners = new Vector3[4];
        foreach (GameObject g in EngineHost.AllObjects().Where(g => g.activeInHierarchy && !g.name.StartsWith("[")))
        {
            List<string> parts = new List<string>();
            Text text = g.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            Image image = g.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
            {
                image.rectTransform.GetWorldCorners(corners);
                if (image.color.a >= 1 && corners[0].x <= 0 && corners[0].y <= 0 && corners[2].x >= UnityEngine.Screen.width && corners[2].y >= UnityEngine.Screen.height) sb.Clear();
                parts.Add("[" + image.sprite.name + "]");
            }
            Toggle toggle = g.GetComponent<Toggle>();
            if (toggle != null) parts.Add(toggle.isOn ? "(on)" : "(off)");
            if (g.GetComponent<IPointerClickHandler>() != null) parts.Add("<tap>");
            if (g.GetComponent<IDragHandler>() != null) parts.Add("<drag>");
            foreach (AudioSource a in g.GetComponents<AudioSource>().Where(a => a.isPlaying)) parts.Add("(plays " + a.clip.name + (a.mute ? ", muted)" : ")"));
            if (parts.Count == 0) continue;
            RectTransform rt = g.transform as RectTransform;
            if (rt != null && (g.GetComponent<Graphic>() != null || g.GetComponent<IDragHandler>() != null))
            {
                rt.GetWorldCorners(corners);
                Vector3 centre = (corners[0] + corners[2]) / 2, size = Vector3.Scale(rt.rect.size, rt.lossyScale);
                parts.Insert(0, string.Format(CultureInfo.InvariantCulture, "@{0:0},{1:0} {2:0}x{3:0}", centre.x, centre.y, size.x, size.y));
            }
            sb.AppendLine(PathOf(g.transform) + "  " + string.Join(" ", parts));
        }
        return sb.ToString().TrimEnd('\n');
    }
}
