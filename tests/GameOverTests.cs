/*
 * Drives whole rounds through GameCtrl and checks the game-over screen: the score and best shown,
 * the log line each round prints, the retry and home buttons, the rating prompt on every tenth
 * play, interstitials from the fifth game over on, and what buying remove-ads turns off. Each test
 * starts with Play.Boot, which clears prefs and printed output, so counts of printed text start
 * from zero. The count of game overs is the exception and carries over from earlier tests.
 */
using UnityEngine;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// Plays one round in the given mode and ends it with the score. Each 0.3 s wait lets a scene
    /// change finish behind the fader before the next call, so the returned controller belongs to
    /// the loaded game-over scene.
    /// </summary>
    static GameOverCtrl Round(string scene, int score)
    {
        GameCtrl.Instance.Play(scene);
        Play.Seconds(0.3f);
        GameCtrl.Instance.ToGameOver(score);
        Play.Seconds(0.3f);
        return Object.FindObjectOfType<GameOverCtrl>();
    }

    [Fact]
    public void ScreenShowsTheScoreAndABestThatOnlyClassicRaises()
    {
        Play.Boot();
        var screen = Round(GameCtrl.ClassicSceneName, 7);
        Assert.Equal("7", screen.scoreText.text);
        Assert.Equal("7", screen.bestScoreText.text);

        // A lower classic score shows as the score but leaves the best at 7.
        screen = Round(GameCtrl.ClassicSceneName, 3);
        Assert.Equal("3", screen.scoreText.text);
        Assert.Equal("7", screen.bestScoreText.text);

        // A higher score in another mode must not raise the classic best.
        screen = Round(GameCtrl.FlappySceneName, 12);
        Assert.Equal("7", screen.bestScoreText.text);
    }

    [Fact]
    public void EachGameOverLogsTheScore()
    {
        Play.Boot();
        Round(GameCtrl.ClassicSceneName, 4);
        Round(GameCtrl.ClassicSceneName, 9);
        // Each round prints its own log line, and the two rounds use different keys, so each score
        // is found exactly once.
        Assert.Equal(1, Play.Count("X-HTTP-Method-Override: PATCH {\"_p1\":\"4\",\"_r\":"));
        Assert.Equal(1, Play.Count("X-HTTP-Method-Override: PATCH {\"_p2\":\"9\",\"_r\":"));
    }

    [Fact]
    public void RetryReplaysTheModeAndHomeGoesHome()
    {
        Play.Boot();
        Round(GameCtrl.FlappySceneName, 0).OnTouchBtn_Retry();
        Play.Seconds(0.3f);
        Assert.Equal(GameCtrl.FlappySceneName, Play.Scene);
        // Retry counts as a second play, so the counter is the first round plus the replay.
        Assert.Equal(2, GameCtrl.Instance.GetPlayCounter());

        GameCtrl.Instance.ToGameOver(0);
        Play.Seconds(0.3f);
        Object.FindObjectOfType<GameOverCtrl>().OnTouchBtn_Home();
        Play.Seconds(0.3f);
        Assert.Equal(GameCtrl.HomeSceneName, Play.Scene);
        // Going home removes the mic sensor object that the game scenes carry.
        Assert.Null(GameObject.Find("micSensor"));
    }

    [Fact]
    public void EveryTenthPlayAsksForARatingUntilRated()
    {
        Play.Boot();
        // Plays 1 to 9 show no prompt and keep the banner up on the game-over screen.
        for (int i = 1; i < 10; i++) {
            Round(GameCtrl.FlappySceneName, 0);
            Assert.Null(GameObject.Find("menuRate"));
            Assert.True(AdCtrl.Instance.bannerShowing);
        }
        GameCtrl.Instance.Play(GameCtrl.FlappySceneName);
        // Starting the tenth play hides the banner before its game over is reached.
        Assert.False(AdCtrl.Instance.bannerShowing);
        Play.Seconds(0.3f);
        GameCtrl.Instance.ToGameOver(0);
        Play.Seconds(0.3f);
        Assert.NotNull(GameObject.Find("menuRate"));
        Assert.False(AdCtrl.Instance.bannerShowing);

        // Later removes the prompt, but it comes back ten plays on. Rate opens the store page, and
        // no prompt follows after that.
        GameCtrl.Instance.OnTouchBtn_Later();
        Assert.Null(GameObject.Find("menuRate"));
        for (int i = 0; i < 10; i++) {
            Round(GameCtrl.FlappySceneName, 0);
        }
        Assert.NotNull(GameObject.Find("menuRate"));
        GameCtrl.Instance.OnTouchBtn_Rate();
        Assert.Contains("Open URL: market://details?id=", Play.Output.ToString());
        for (int i = 0; i < 10; i++) {
            Round(GameCtrl.FlappySceneName, 0);
        }
        Assert.Null(GameObject.Find("menuRate"));
    }

    [Fact]
    public void FromTheFifthGameOverAnInterstitialShowsBehindTheWaitMenu()
    {
        Play.Boot();
        // The count of game overs lives on in the process: run to the next interstitial first.
        for (int i = 0; i < 5 && Play.Count("AppLovin interstitial shown") == 0; i++) {
            GameCtrl.Instance.ToGameOver(0);
            Play.Seconds(0.3f);
        }
        Assert.Equal(1, Play.Count("AppLovin interstitial shown"));

        // With one interstitial shown, the next four game overs show none. The fifth puts up the
        // wait menu at once and shows the interstitial between 0.1 and 0.2 s later. It then
        // removes the menu, and a new interstitial is already loaded.
        for (int i = 1; i < 5; i++) {
            GameCtrl.Instance.ToGameOver(0);
            Play.Seconds(0.3f);
        }
        Assert.Equal(1, Play.Count("AppLovin interstitial shown"));
        GameCtrl.Instance.ToGameOver(0);
        Assert.NotNull(GameObject.Find("menuWaitAds"));
        Play.Seconds(0.1f);
        Assert.Equal(1, Play.Count("AppLovin interstitial shown"));
        Play.Seconds(0.1f);
        Assert.Equal(2, Play.Count("AppLovin interstitial shown"));
        Assert.Null(GameObject.Find("menuWaitAds"));
        Assert.True(AdCtrl.Instance.IsInterstitialLoaded());
    }

    [Fact]
    public void RemoveAdsHidesTheBannerAndStopsAllAds()
    {
        Play.Boot();
        GameCtrl.Instance.ToGameOver(0);
        Assert.True(AdCtrl.Instance.bannerShowing);
        // A successful purchase event hides the banner at once, without a new boot.
        EventCtrl.Instance.TriggerEvent(EventName.PurchaseFinish, null, new Purchaser.PurchaseFinishEventData { success = true });
        Assert.False(AdCtrl.Instance.bannerShowing);

        // With the purchase on record at boot, six game overs, more than the five between
        // interstitials, print neither a banner nor an interstitial.
        Play.Boot(removeAdsBought: true);
        for (int i = 0; i < 6; i++) {
            GameCtrl.Instance.ToGameOver(0);
            Play.Seconds(0.3f);
        }
        Assert.False(AdCtrl.Instance.bannerShowing);
        Assert.Equal(0, Play.Count("Banner") + Play.Count("interstitial shown"));
    }
}
