// The console host: it plays the engine's part. It boots the game, then reads one command a line
// from standard input, runs frames of 1/60 s and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.dalvanix.unityrecorder;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 1f / 60;

    public static void Main()
    {
        SceneUtil.Boot();
        Run(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null) {
            var words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0]) {
            case "wait": Run(Number(arg)); continue;
            case "mic": UnityRecorderActivity.SetAmp(Number(arg)); break;
            case "press": Input.Press(); break;
            case "release": Input.Release(); break;
            case "back": Input.KeyUp(KeyCode.Escape); break;
            case "tap": Tap(arg); break;
            case "slider":
                MicCtrl.Instance.micSensor.value = Number(arg);
                MicCtrl.Instance.OnMicSensorValueChange();
                break;
            case "play": GameCtrl.Instance.Play(arg); break;
            case "show": Show(); continue;
            case "": continue;
            default: Console.WriteLine("Commands: wait S, mic LEVEL, press, release, back, tap NAME, slider V, play SCENE, show"); continue;
            }
            Run(FrameTime);
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Run(float seconds)
    {
        for (int i = 0, n = Math.Max(1, (int) Math.Round(seconds / FrameTime)); i < n; i++) {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// As a button's onClick: OnTouchBtn_NAME on the active component that has it.
    /// </summary>
    static void Tap(string name)
    {
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()) {
            var m = b.GetType().GetMethod("OnTouchBtn_" + name, BindingFlags.Instance | BindingFlags.Public);
            if (m != null) {
                m.Invoke(b, null);
                return;
            }
        }
        Console.WriteLine("No button " + name + " here");
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) {
            Console.WriteLine("Text " + text.name + ": " + text.text);
        }
        var shown = new[] { "menuRate", "menuWaitAds", "micSensor", "tutorBtn" }.Where(n => GameObject.Find(n) != null).ToList();
        if (AdCtrl.Instance.bannerShowing) {
            shown.Add("banner");
        }
        Console.WriteLine("Shown: " + (shown.Count == 0 ? "none" : string.Join(", ", shown)));
        var hero = GameObject.Find("hero");
        if (hero != null) {
            var sprite = hero.GetComponent<SpriteRenderer>()?.sprite;
            Console.WriteLine("Hero: " + hero.transform.position + (sprite == null ? "" : " " + sprite.name));
        }
    }
}
