/*
 * Checks launch and the home screen: the first-open log line, the tutorial on the first play and
 * the skip on later plays, scene changes behind the fader, the mic sensitivity slider and how it
 * scales the level, loud begin and end events, the once-a-second peak text, and the ActionUtil
 * timed helpers. The mic level is set with UnityRecorderActivity.SetAmp, and each check waits
 * whole frames through Play.Seconds.
 */
using System.Collections.Generic;
using com.dalvanix.unityrecorder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchLoadsHomeAndLogsTheFirstOpenOnce()
    {
        Play.Boot();

        Assert.Equal("Home", Play.Scene);
        Assert.Equal(1, Play.Count("X-HTTP-Method-Override: PATCH {\"_l\":\"English\",\"_a\":"));
        Assert.True(GameCtrl.Instance.IsBlackVersion());
        Assert.Null(GameObject.Find("fader"));
        Assert.Null(GameObject.Find("micSensor"));
        Assert.False(AdCtrl.Instance.bannerShowing);
        Assert.True(AdCtrl.Instance.IsInterstitialLoaded());

        // Checking first open again after boot sends no further request, so only one request line
        // is printed.
        FirebaseUtil.CheckFirstOpen();
        Play.Seconds(0.1f);
        Assert.Equal(1, Play.Count("WWW "));
    }

    [Fact]
    public void FirstPlayOpensTheTutorialAndOkLeavesForClassic()
    {
        Play.Boot();
        Object.FindObjectOfType<HomeCtrl>().OnTouchBtn_Play();
        Play.Seconds(0.3f);
        Assert.Equal("ClassicTutor", Play.Scene);
        Assert.True(ClassicTutorCtrl.TutorWasShowed());

        Object.FindObjectOfType<ClassicTutorCtrl>().OnTouchBtn_MenuTutorOk();
        Play.Seconds(0.3f);
        Assert.Equal("Classic", Play.Scene);
        Assert.Equal(1, GameCtrl.Instance.GetPlayCounter());
        Assert.NotNull(GameObject.Find("micSensor"));
    }

    [Fact]
    public void BackLeavesTheTutorialAndLaterPlaysSkipIt()
    {
        Play.Boot();
        GameCtrl.Instance.ToTutor();
        Play.Seconds(0.3f);
        // Escape on the tutorial goes straight to Classic, as OK does. Once the tutorial has been
        // seen, Play skips it.
        Input.KeyUp(KeyCode.Escape);
        Play.Seconds(0.3f);
        Assert.Equal("Classic", Play.Scene);

        GameCtrl.Instance.ToHome();
        Play.Seconds(0.3f);
        Object.FindObjectOfType<HomeCtrl>().OnTouchBtn_Play();
        Play.Seconds(0.3f);
        Assert.Equal("Classic", Play.Scene);
    }

    [Fact]
    public void SceneChangesBehindTheFader()
    {
        // At 0.1 s the fader is up and the old scene is still active. The scene has changed by 0.2
        // s, and the fader is gone by 0.4 s.
        Play.Boot();
        GameCtrl.Instance.ToTutor();
        Play.Seconds(0.1f);
        Assert.Equal("Home", Play.Scene);
        Assert.NotNull(GameObject.Find("fader"));

        Play.Seconds(0.1f);
        Assert.Equal("ClassicTutor", Play.Scene);
        Play.Seconds(0.2f);
        Assert.Null(GameObject.Find("fader"));
    }

    [Fact]
    public void SliderValueIsKeptAcrossBootsAndScalesTheLevel()
    {
        Play.Boot();
        MicCtrl.Instance.micSensor.value = 0.55f;
        MicCtrl.Instance.OnMicSensorValueChange();
        // The change flag reads true once and is cleared by being read.
        Assert.True(MicCtrl.Instance.GetSensityChange());
        Assert.False(MicCtrl.Instance.GetSensityChange());

        Play.Boot(keepPrefs: true);
        Assert.Equal(0.55f, MicCtrl.Instance.micSensor.value);
        UnityRecorderActivity.SetAmp(100);
        Play.Seconds(0.05f);
        // With the slider at 0.55, a raw level of 100 becomes 95 to three places. Three frames are
        // enough for Amp to follow the new level.
        Assert.Equal(95f, MicCtrl.Instance.Amp, 3);
    }

    [Fact]
    public void LoudEventsFireOncePerCrossing()
    {
        Play.Boot();
        var heard = new List<string>();
        EventCtrl.Instance.AddListener(EventName.LoudBegin, (s, a) => heard.Add("begin"));
        EventCtrl.Instance.AddListener(EventName.LoudEnd, (s, a) => heard.Add("end"));

        // 80 to 100 starts a loud spell, and 120 or 100 again fire nothing. 50 ends it, 40 fires
        // nothing, and the last 100 starts a new one.
        foreach (var level in new float[] { 80, 100, 120, 100, 50, 40, 100 }) {
            UnityRecorderActivity.SetAmp(level);
            Play.Seconds(0.05f);
        }

        Assert.Equal(new[] { "begin", "end", "begin" }, heard);
    }

    [Fact]
    public void AmpTextShowsThePeakOfEachSecond()
    {
        Play.Boot();
        UnityRecorderActivity.SetAmp(60);
        Play.Seconds(0.5f);
        UnityRecorderActivity.SetAmp(30);
        Play.Seconds(0.6f);
        // Both the 0.5 s at 60 and the next 0.5 s at 30 fall in one second, so the text shows the
        // peak 60, scaled by the same factor Amp applies to the current 30.
        Assert.Equal((60 * MicCtrl.Instance.Amp / 30).ToString(), MicCtrl.Instance.ampText.text);
    }

    [Fact]
    public void ActionUtilHelpersReachTheirEnds()
    {
        Play.Boot();
        var ctrl = GameCtrl.Instance;
        bool ran = false;
        ActionUtil.RunAction(ctrl, 0.5f, () => ran = true);

        var button = new GameObject("button", typeof(RectTransform), typeof(Image));
        var label = new GameObject("label", typeof(Text));
        label.transform.parent = button.transform;
        ActionUtil.FadeOutUI(ctrl, button, 0.2f);
        ActionUtil.ScaleUI(ctrl, button, new Vector3(2, 2, 1), 0.1f, 2);
        ActionUtil.MoveXUI(ctrl, button, 40, 0.2f);

        // By 0.4 s the fade, the scale and the 40 move have finished, and the scale has ended back
        // at one. The 0.5 s action has not run yet. The fade reaches both the image and its child
        // text.
        Play.Seconds(0.4f);
        Assert.False(ran);
        Assert.Equal(0, button.GetComponent<Image>().color.a);
        Assert.Equal(0, label.GetComponent<Text>().color.a);
        Assert.Equal(Vector3.one, button.transform.localScale);
        Assert.Equal(40, button.GetComponent<RectTransform>().anchoredPosition.x);
        Play.Seconds(0.2f);
        Assert.True(ran);
    }
}
