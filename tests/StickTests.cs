/*
 * Plays the stick mode. The hero stands on one column with a second ahead, and a press or a loud
 * mic grows a stick up from the column top. Release or quiet lays the stick flat toward the next
 * column. Landing on that column scores and walks the hero on, while a stick that is too short or
 * too long drops him. Helpers find columns in x order, the column ahead of the hero, and sticks by
 * sprite name. StickTo times a press so the stick reaches a chosen x.
 */
using System.Linq;
using com.dalvanix.unityrecorder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StickTests
{
    static Transform Hero {
        get { return GameObject.Find("hero").transform; }
    }

    static string Score {
        get { return GameObject.Find("scoreText").GetComponent<Text>().text; }
    }

    static void Start(int seed = 1)
    {
        Play.Boot(seed);
        GameCtrl.Instance.Play(GameCtrl.StickSceneName);
        Play.Seconds(0.3f);
    }

    static StickColCtrl[] Columns()
    {
        // Sorted left to right, so index 0 is the column the hero stands on.
        return Object.FindObjectsOfType<StickColCtrl>().OrderBy(c => c.transform.position.x).ToArray();
    }

    // The first column whose centre lies past the edge the hero stands near.
    static StickColCtrl Target()
    {
        return Columns().First(c => c.transform.position.x > Hero.position.x + 0.7f);
    }

    static Transform[] Sticks()
    {
        return Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.name == "Stick").Select(s => s.transform).ToArray();
    }

    // Holds a press as long as a stick reaching x needs: it starts 1 long at the column's edge,
    // 0.7 right of the hero, and grows 10 a second; then time for the drop and the walk.
    static void StickTo(float x)
    {
        Input.Press();
        // For a target 5.7 right of the hero: (5.7 - 1.7) / 10 = 0.4 s, or 24 frames, growing a
        // stick of 1 + 4 = 5 that ends at 0.7 + 5 = 5.7.
        Play.Seconds((x - Hero.position.x - 1.7f) / 10);
        Input.Release();
        Play.Seconds(1.2f);
    }

    [Fact]
    public void HeroStandsNearTheFirstColumnsRightEdgeWithASecondAhead()
    {
        Start();
        var columns = Columns();
        Assert.Equal(2, columns.Length);
        var first = columns[0].transform;
        // The hero's centre sits 0.7 in from the column's right edge and 0.5 above its top.
        Assert.Equal(first.position.x + first.localScale.x / 2 - 0.7f, Hero.position.x, 4);
        Assert.Equal(first.position.y + first.localScale.y / 2 + 0.5f, Hero.position.y, 4);
        Assert.True(columns[1].transform.position.x - columns[1].width / 2 > first.position.x + first.localScale.x / 2);
    }

    [Fact]
    public void OnAPortraitScreenAWideSecondColumnNarrowsRatherThanOverlapTheFirst()
    {
        Play.Boot(3);
        // Forces a 0.5625 portrait aspect on every scene load, including the stick scene about to
        // start.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Camera.main.aspect = 0.5625f;
        GameCtrl.Instance.Play(GameCtrl.StickSceneName);
        Play.Seconds(0.3f);
        var columns = Columns();
        float firstRight = columns[0].transform.position.x + columns[0].width / 2;
        Assert.True(columns[1].transform.position.x - columns[1].width / 2 >= firstRight - 1e-4f);
        // The second column is narrowed, not overlapped: its left edge is not left of the first
        // column's right edge, and its right edge lies 5.625 - 2 = 3.625 past it.
        Assert.Equal(5.625f - 2, columns[1].transform.position.x + columns[1].width / 2 - firstRight, 4);
    }

    [Fact]
    public void LoudVoiceGrowsTheStickFromTheColumnTopAndQuietLaysItFlatRight()
    {
        Start();
        var column = Columns()[0].transform;
        UnityRecorderActivity.SetAmp(100);
        Play.Seconds(0.1f);
        var stick = Sticks().Single();
        float length = stick.localScale.y;
        Play.Seconds(0.2f);
        // 0.2 s at 10 a second adds 2 to the length, and the stick's bottom stays on the column
        // top while it grows.
        Assert.Equal(length + 2, stick.localScale.y, 4);
        Assert.Equal(column.position.y + column.localScale.y / 2, stick.position.y - stick.localScale.y / 2, 4);

        UnityRecorderActivity.SetAmp(0);
        Play.Seconds(0.3f);
        // At -90 degrees the near end sits on the column's right edge, so the centre is half the
        // length past that edge.
        Assert.Equal(-90, stick.rotation.eulerAngles.z, 4);
        Assert.Equal(column.position.x + column.localScale.x / 2 + stick.localScale.y / 2, stick.position.x, 4);
    }

    [Fact]
    public void APressAndReleaseInOneFrameDropsAShortStick()
    {
        Start();
        Input.Press();
        Input.Release();
        Play.Seconds(0.5f);
        // A one-frame press leaves the stick near its starting length of 1, too short to reach the
        // next column, and the game-over scene follows.
        Assert.True(Sticks().Single().localScale.y < 1.5f);
        Play.Seconds(1.5f);
        Assert.Equal("GameOver", Play.Scene);
    }

    [Fact]
    public void StickOnTheNextColumnWalksTheHeroOnScoresOneAndAddsAColumn()
    {
        Start();
        var camera = Camera.main.transform;
        float cameraToHero = camera.position.x - Hero.position.x;
        var target = Target();
        // Aims a quarter of the target's width left of its centre.
        StickTo(target.transform.position.x - target.width / 4);

        Assert.Equal("1", Score);
        Assert.Equal(target.transform.position.x + target.width / 2 - 0.7f, Hero.position.x, 4);
        Assert.True(Target().transform.position.x > target.transform.position.x);
        // The camera follows the hero, so its offset to him is unchanged.
        Assert.Equal(cameraToHero, camera.position.x - Hero.position.x, 4);
    }

    [Fact]
    public void ShortStickAfterACentreHitDropsTheHeroAndEndsTheRoundWithTwo()
    {
        Start(2);
        // A stick that reaches the target's centre scores 2 here.
        StickTo(Target().transform.position.x);
        Assert.Equal("2", Score);

        float cameraX = Camera.main.transform.position.x;
        float heroY = Hero.position.y;
        var target = Target();
        // Ending 0.3 short of the near edge, the stick swings on to -180 degrees and the hero
        // falls with physics on. The camera stays put, and the scene switches about 0.5 s later
        // with the score still 2.
        StickTo(target.transform.position.x - target.width / 2 - 0.3f);
        Assert.Equal(-180, Sticks().Last().rotation.eulerAngles.z, 4);
        Assert.False(Hero.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(Hero.position.y < heroY - 1);
        Assert.Equal(cameraX, Camera.main.transform.position.x);
        Assert.Equal("Stick", Play.Scene);

        Play.Seconds(0.5f);
        Assert.Equal("GameOver", Play.Scene);
        Assert.Equal(2, GameCtrl.Instance.CurrentScoreValue);
    }

    [Fact]
    public void LongStickStaysFlatAndTheHeroWalksOffItsTip()
    {
        Start();
        var target = Target();
        // Reaching 0.5 beyond the far edge, the stick stays at -90 degrees, and the hero stops at
        // its tip and falls without scoring.
        StickTo(target.transform.position.x + target.width / 2 + 0.5f);
        var stick = Sticks().Single();
        Assert.Equal(-90, stick.rotation.eulerAngles.z, 4);
        Assert.Equal(stick.position.x + stick.localScale.y / 2, Hero.position.x, 4);
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.Equal("0", Score);
    }

    [Fact]
    public void PressesWhileTheStickDropsOrTheHeroWalksStartNoStickAndRetryReloads()
    {
        Start();
        Input.Press();
        Play.Seconds((Target().transform.position.x - Hero.position.x - 1.7f) / 10);
        Input.Release();
        // Presses 0.1 s and 0.4 s after release, while the stick drops and the hero walks, are
        // ignored. Only one stick is made, and the centre hit scores 2.
        foreach (var wait in new[] { 0.1f, 0.3f }) {
            Play.Seconds(wait);
            Input.Press();
        }
        Play.Seconds(1);
        Assert.Single(Sticks());
        Assert.Equal("2", Score);

        // Retry reloads the stick scene, so its load line is printed a second time and the score
        // starts again at 0.
        Object.FindObjectOfType<StickBattleCtrl>().OnTouchBtn_Retry();
        Play.Seconds(0.1f);
        Assert.Equal(2, Play.Count("Scene loaded: Stick"));
        Assert.Equal("0", Score);
    }
}
