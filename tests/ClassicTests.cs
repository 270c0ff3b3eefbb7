/*
 * Tests of the classic mode, driven through shared static state. StartRound boots with a seed,
 * sets the best score, plays the classic scene, lets 0.3 s pass and returns the battle controller.
 * Mic sets the loudness the microphone reports, then advances the frames. Each test then checks
 * the hero's sprite, its height against a land's top, the score, the printed output or the scene.
 * The lands are looked up again after each move, because pooled lands come and go as the view
 * scrolls.
 */
using System.Linq;
using com.dalvanix.unityrecorder;
using UnityEngine;
using Xunit;

public class ClassicTests
{
    /// <summary>
    /// Loudness levels passed to Mic; the tests expect Run to make the hero run and Jump to make it
    /// jump.
    /// </summary>
    const float Run = 92;
    const float Jump = 98;

    static ClassicBattleCtrl StartRound(int seed = 1, int bestScore = 0)
    {
        Play.Boot(seed);
        Setting.UpdateBestScore(bestScore);
        GameCtrl.Instance.Play(GameCtrl.ClassicSceneName);
        Play.Seconds(0.3f);
        return ClassicBattleCtrl.Instance;
    }

    static GameObject Hero {
        get { return ClassicBattleCtrl.Instance.hero.gameObject; }
    }

    static string Sprite {
        get { return Hero.GetComponent<SpriteRenderer>().sprite.name; }
    }

    /// <summary>
    /// FindObjectsOfType returns only objects active in the hierarchy, so pooled lands that are put
    /// away drop out. Sorting by x makes index 0 the leftmost land still in play.
    /// </summary>
    static GameObject[] Lands()
    {
        return Object.FindObjectsOfType<RemoveOutCamera>().Select(r => r.gameObject)
            .Where(go => go.CompareTag("classic-land")).OrderBy(go => go.transform.position.x).ToArray();
    }

    /// <summary>
    /// Takes the land's y scale as its height. A land centred at y = -2 with scale y 1 has its top
    /// at -1.5.
    /// </summary>
    static float Top(GameObject land)
    {
        return land.transform.position.y + land.transform.localScale.y / 2;
    }

    /// <summary>
    /// The level stays set after the call, so later Play.Seconds calls still hear it until Mic sets
    /// another level.
    /// </summary>
    static void Mic(float level, float seconds)
    {
        UnityRecorderActivity.SetAmp(level);
        Play.Seconds(seconds);
    }

    [Fact]
    public void SilenceKeepsTheHeroIdleAndTutorOpensOnlyBeforeTheRound()
    {
        var battle = StartRound();
        Play.Seconds(1);
        Assert.Equal("idle", Sprite);
        // After a second of silence the hero rests on the first land, its centre 0.93 above the
        // land's top, to 3 decimals.
        Assert.Equal(Top(Lands()[0]) + 0.93f, Hero.transform.position.y, 3);

        battle.OnTouchBtn_Tutor();
        Play.Seconds(0.3f);
        Assert.Equal("ClassicTutor", Play.Scene);

        // A new round, where a run has already begun: the tutor button no longer opens the tutor
        // and the scene stays Classic.
        battle = StartRound();
        Mic(Run, 0.1f);
        battle.OnTouchBtn_Tutor();
        Play.Seconds(0.3f);
        Assert.Equal("Classic", Play.Scene);
    }

    [Fact]
    public void LoudnessStartsTheRunAndSilenceStopsIt()
    {
        var battle = StartRound();
        float x = Hero.transform.position.x;
        Mic(Run, 0.05f);
        Assert.Equal("run 1", Sprite);
        Mic(Run, 0.1f);
        Assert.Equal("run 2", Sprite);
        // The loudness is still Run here, so the hero keeps moving. Its travel is 0.05 + 0.1 + 0.1
        // = 0.25 s at 3.5 units/s, which is 0.875, checked to one decimal place.
        Play.Seconds(0.1f);
        Assert.Null(GameObject.Find("tutorBtn"));
        Assert.Equal(0.25f * 3.5f, Hero.transform.position.x - x, 1);

        // Silence first stops the run. Only then is x taken, and it must not change over the next
        // 0.5 s.
        Mic(0, 0.1f);
        x = Hero.transform.position.x;
        Play.Seconds(0.5f);
        Assert.Equal(x, Hero.transform.position.x);
        Assert.Equal("idle", Sprite);
    }

    [Fact]
    public void JumpClimbsThenLandsOnTheNextLandAndScores()
    {
        var battle = StartRound();
        Mic(Run, 0.2f);
        float y = Hero.transform.position.y;
        Mic(Jump, 0.4f);
        Assert.Equal("jump", Sprite);
        Assert.True(Hero.transform.position.y > y + 1.5f);

        // Holding Run level for 1.2 s brings the hero down on the second land, and that landing
        // makes the score 1.
        Mic(Run, 1.2f);
        var land = Lands()[1];
        Assert.Equal(Top(land) + 0.93f, Hero.transform.position.y, 3);
        Assert.Equal("1", battle.scoreText.text);
    }

    [Fact]
    public void WalkingOffTheEndFallsOntoALowerLand()
    {
        // With seed 1, 0.6 s of running takes the hero past the end of the first land and below
        // standing height. Another 0.6 s, still at Run level, puts it on the lower next land.
        StartRound(1);
        Mic(Run, 0.6f);
        Assert.True(Hero.transform.position.y < Top(Lands()[0]) + 0.93f);
        Play.Seconds(0.6f);
        Assert.Equal(Top(Lands()[1]) + 0.93f, Hero.transform.position.y, 3);
    }

    [Fact]
    public void LandsLeavingTheViewReturnToThePoolAndPatternsFollow()
    {
        StartRound(1);
        var lands = Lands();
        for (int i = 1; i <= 4; i++) {
            float width = lands[i].transform.localScale.x;
            float gap = lands[i].transform.position.x - width / 2 - (lands[i - 1].transform.position.x + lands[i - 1].transform.localScale.x / 2);
            Assert.InRange(width, 3.5f, 5f);
            // The lower bound of 0.99 is meant as a gap of 1 with room for float rounding.
            Assert.InRange(gap, 0.99f, 2f);
        }
        float farthest = lands.Max(l => l.transform.position.x);

        // Moving the hero far right makes the camera follow. The left edge of the view is the
        // camera x minus aspect (16/9) times orthographicSize (5), about 8.89. Every land left
        // must end no more than 1 unit before that edge, and a land must now lie beyond the old
        // farthest one.
        Hero.transform.position += new Vector3(40, 3, 0);
        Play.Seconds(0.1f);
        float viewLeft = Camera.main.transform.position.x - 16f / 9 * 5;
        Assert.All(Lands(), l => Assert.True(l.transform.position.x + l.transform.localScale.x / 2 + 1 >= viewLeft));
        Assert.True(Lands().Max(l => l.transform.position.x) > farthest);
    }

    [Fact]
    public void PatternPoolGrowsOnceTheBestScoreReachesSix()
    {
        StartRound(3, 0);
        int basic = Object.FindObjectsOfType<RemoveOutCamera>().Count(r => r.CompareTag("classic-block") || r.GetComponent<ClassicSawCtrl>() != null);
        // Seed 3 both times, so the only change is the best score of 6, which must bring more
        // blocks and saws into play.
        StartRound(3, 6);
        int full = Object.FindObjectsOfType<RemoveOutCamera>().Count(r => r.CompareTag("classic-block") || r.GetComponent<ClassicSawCtrl>() != null);
        Assert.True(full > basic, full + " > " + basic);
    }

    [Fact]
    public void JumpingOnTheSameLandLandsBackOnIt()
    {
        StartRound(1);
        // Moving 5 left keeps the hero over the first land, so the jump comes down on the same
        // land without ending the round.
        Hero.transform.position += new Vector3(-5, 0, 0);
        Mic(Jump, 0.1f);
        Mic(Run, 0.8f);
        Assert.Equal(Top(Lands()[0]) + 0.93f, Hero.transform.position.y, 3);
        Assert.DoesNotContain("gameover", Play.Output.ToString());
    }

    [Fact]
    public void RunningIntoALandsSideEndsTheRoundWithTheScore()
    {
        var battle = StartRound(9);
        Mic(Run, 1);
        Assert.Contains("gameover", Play.Output.ToString());
        Assert.False(battle.contactAudioSource.isPlaying);

        // A second hazard contact after the round has ended plays no sound. The scene still turns
        // to GameOver, with a current score of 0.
        battle.OnHeroContact(PoolCtrl.Instance.GetObject(EntityType.ClassicSpike));
        Assert.False(battle.contactAudioSource.isPlaying);
        Play.Seconds(1.5f);
        Assert.Equal("GameOver", Play.Scene);
        Assert.Equal(0, GameCtrl.Instance.CurrentScoreValue);
    }

    [Fact]
    public void RisingThroughANewLandsTopEndsTheRound()
    {
        StartRound(6);
        var land = Lands()[1];
        // Starts 0.3 below the standing height over the second land, so the jump carries the hero
        // up through the land's top.
        Hero.transform.position = new Vector3(land.transform.position.x, Top(land) + 0.93f - 0.3f, 0);
        Mic(Jump, 0.1f);
        Assert.Contains("gameover", Play.Output.ToString());
    }

    [Fact]
    public void TouchingAHazardEndsTheRoundWithTheContactSound()
    {
        var battle = StartRound(1);
        Mic(Run, 0.1f);
        var spike = PoolCtrl.Instance.GetObject(EntityType.ClassicSpike);
        spike.transform.position = Hero.transform.position;
        Play.Seconds(0.5f);

        Assert.True(battle.contactAudioSource.isPlaying);
        // A hazard contact leaves the hero's body dynamic. In the next 0.5 s it falls more than 1
        // unit while the camera stays in place.
        Assert.False(Hero.GetComponent<Rigidbody2D>().isKinematic);
        float cameraX = Camera.main.transform.position.x;
        float heroY = Hero.transform.position.y;
        Play.Seconds(0.5f);
        Assert.Equal(cameraX, Camera.main.transform.position.x);
        Assert.True(Hero.transform.position.y < heroY - 1);
        Play.Seconds(0.8f);
        Assert.Equal("GameOver", Play.Scene);
    }
}
