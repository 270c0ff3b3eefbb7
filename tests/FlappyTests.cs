/*
 * Tests of the flappy mode. Start boots, plays the flappy scene and waits 0.3 s, and the hero's
 * body is looked up by name on each use. The tests check that the hero stays kinematic at the
 * origin until the first press, that a press and a loudness of 100 give the same upward speed, and
 * that the round ends with a single GameOver load.
 */
using com.dalvanix.unityrecorder;
using UnityEngine;
using Xunit;

public class FlappyTests
{
    static Rigidbody2D Hero {
        get { return GameObject.Find("hero").GetComponent<Rigidbody2D>(); }
    }

    static void Start()
    {
        Play.Boot();
        GameCtrl.Instance.Play(GameCtrl.FlappySceneName);
        Play.Seconds(0.3f);
    }

    [Fact]
    public void HeroHangsStillUntilTheFirstPress()
    {
        Start();
        Play.Seconds(1);
        Assert.Equal(Vector3.zero, Hero.transform.position);
        Assert.True(Hero.isKinematic);

        Input.Press();
        Play.Seconds(0.1f);
        Assert.True(Hero.transform.position.y > 0);
    }

    [Fact]
    public void PressOrLoudSoundGivesTheSameRiseAndGravityPullsBetween()
    {
        Start();
        // A press is expected to set the upward speed to 8.5. One physics step of gravity then
        // follows before the reading, so the expected value is 8.5 - 9.81 * FrameTime.
        float rise = 8.5f - 9.81f * Play.FrameTime;
        Input.Press();
        Play.Seconds(Play.FrameTime);
        Assert.Equal(rise, Hero.velocity.y, 4);

        Play.Seconds(1);
        // One second with no input takes another 9.81 off the speed.
        Assert.Equal(rise - 9.81f, Hero.velocity.y, 0.001);

        UnityRecorderActivity.SetAmp(100);
        Play.Seconds(Play.FrameTime);
        Assert.Equal(rise, Hero.velocity.y, 4);
    }

    [Fact]
    public void TouchingTheGroundThenAnEnemyEndsTheRoundOnce()
    {
        Start();
        var enemy = new GameObject("enemy", typeof(BoxCollider2D)) { tag = "enemy" };
        enemy.transform.position = Vector3.right * 5;
        Input.Press();
        // The jump lands on the ground about 2.1 s later; the enemy is met within the 0.15 s
        // before GameOver would replace the scene, so a second end would load it twice.
        Play.Seconds(2.2f);
        enemy.transform.position = Hero.transform.position;
        Input.Press();
        Play.Seconds(0.1f);
        Assert.True(Hero.velocity.y < 0);

        Play.Seconds(2);
        Assert.Equal("GameOver", Play.Scene);
        Assert.Equal(1, Play.Count("Scene loaded: GameOver"));
    }
}
