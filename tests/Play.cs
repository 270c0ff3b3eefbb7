/*
 * Resets the engine, prefs, billing, mic level and random seed, sends console output into a
 * StringWriter, and steps fixed frames, so tests can replay play and count what was printed.
 */
using System;
using System.IO;
using com.dalvanix.unityrecorder;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the host does and runs its frames; what it prints is kept in Output.
/// </summary>
static class Play
{
    public const float FrameTime = 1f / 60;

    public static StringWriter Output;

    /// <summary>
    /// Prefs and the remove-ads purchase are set before SceneUtil.Boot so the boot sees them.
    /// keepPrefs keeps saved settings for a second boot, and the final 0.1 s lets the home scene
    /// come up.
    /// </summary>
    public static void Boot(int seed = 1, bool keepPrefs = false, bool removeAdsBought = false)
    {
        Engine.Reset();
        if (!keepPrefs) {
            PlayerPrefs.DeleteAll();
        }
        Billing.Reset();
        if (removeAdsBought) {
            Billing.RecordPurchase(Purchaser.ProductId_RemoveAds);
        }
        UnityRecorderActivity.SetAmp(0);
        UnityEngine.Random.InitState(seed);
        Output = new StringWriter();
        Console.SetOut(Output);
        SceneUtil.Boot();
        Seconds(0.1f);
    }

    public static void Seconds(float seconds)
    {
        // Rounds to whole frames: 0.3 s at 1/60 is 18 frames, and 0.05 s is 3.
        for (int i = 0, n = (int) Math.Round(seconds / FrameTime); i < n; i++) {
            Engine.Frame(FrameTime);
        }
    }

    public static string Scene {
        get { return SceneManager.GetActiveScene().name; }
    }

    public static int Count(string printed)
    {
        // Splitting gives one more piece than there are matches: "ab ab" split on "ab" yields 3
        // pieces and a count of 2. Overlapping matches are not counted.
        return Output.ToString().Split(printed).Length - 1;
    }
}
