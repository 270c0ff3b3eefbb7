/*
 * Runs a side-scrolling run where microphone loudness drives the hero: LoudBegin and LoudEnd
 * events hold it in motion, and loud input lifts it into a jump. Start builds a first land and ten
 * generated chunks, parks the hero on the first land with a kinematic body, and waits in Prepare
 * until the first LoudBegin switches to Battling. Each Update then moves the hero by hand, scores
 * distance, and tests landing, side hits and slipping off edges against the lands list. When a
 * chunk's final land leaves the camera, one new chunk is appended. GameOver hands the body to
 * physics and reports the score after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassicBattleCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the hero's trigger handler reaches the battle through it.
    /// </summary>
    public static ClassicBattleCtrl Instance { get; private set; }

    #region Views...
    public ClassicHeroCtrl hero;
    public Text scoreText;
    public AudioSource contactAudioSource;
    public GameObject tutorBtn;
    #endregion

    const bool IsTest = false;
    /// <summary>
    /// One point is scored for every 6 world units the hero's bottom collider moves horizontally.
    /// </summary>
    const float ScoreDistance = 6;
    /// <summary>
    /// Compared with MicCtrl.Instance.Amp: at or above it a landed hero jumps, and above it a
    /// rising hero keeps gaining upward speed.
    /// </summary>
    const float JumpSensity = 97f; // 跳躍靈敏度

    /// <summary>
    /// Hero motion in world units per second: a constant run speed, a cap on upward speed, and the
    /// rate per second at which vertical speed rises while loud or falls otherwise.
    /// </summary>
    const float HeroXSpeed = 3.5f;
    const float HeroMaxYSpeed = 5f;
    const float HeroYSpeedFactor = 16f;

    /// <summary>
    /// Spikes are square with this side, and a row of n spikes spans n times it, so 3 spikes cover
    /// 1.8 units.
    /// </summary>
    const float SpikeSize = 0.6f;
    const float SawSize = 0.8f;

    /// <summary>
    /// Invalid until Start, Prepare while the tutorial button shows, Battling while Update moves
    /// the hero, and GameOver once the hero is hit or falls; no code here leaves GameOver.
    /// </summary>
    enum State
    {
        Invalid,
        Prepare,
        Battling,
        GameOver,
    }

    /// <summary>
    /// True between a LoudBegin and a LoudEnd event; while false, a landed hero stops and an
    /// airborne hero keeps drifting forward and falling.
    /// </summary>
    bool isPlayerActing = false;

    State state = State.Invalid;

    /// <summary>
    /// Land means standing on runningLand; Jump covers rising, falling and slipping off an edge.
    /// </summary>
    enum HeroState
    {
        Invalid,
        Land,
        Jump,
    }
    HeroState heroState = HeroState.Invalid;
    /// <summary>
    /// Velocity applied by hand each frame; the rigidbody stays kinematic until GameOver, so
    /// physics does not move the hero before then.
    /// </summary>
    Vector3 heroSpeed;

    float worldWidth;
    float worldHeight;
    /// <summary>
    /// Lands in spawn order, left to right; generators read the last entry as the previous land,
    /// and entries are removed when they leave the camera.
    /// </summary>
    List<GameObject> lands;
    /// <summary>
    /// The land the hero last stood on, used to tell a fall back onto it from meeting a different
    /// land.
    /// </summary>
    GameObject runningLand;
    /// <summary>
    /// Bottom collider bounds from before this frame's move; the path from them to the current
    /// bounds is tested against land edges.
    /// </summary>
    Bounds preHeroBound;

    int scoreValue; // 得分
    float scoreDistanceCounter; // 得分距離計數器

    #region Pattern...
    /// <summary>
    /// Kinds of chunk AddPattern can append; Begin is used only for the first chunk.
    /// </summary>
    enum Pattern
    {
        Begin,
        Land,
        Block,
        Saw,
        SpikeDown,
        SpikeUp,
        Mix,

    }
    /// <summary>
    /// Candidates for every chunk after the first; Block, Saw and Mix join them once IsBasicPattern
    /// turns false.
    /// </summary>
    List<Pattern> PatternBasic = new List<Pattern> { Pattern.Land, Pattern.SpikeUp, Pattern.SpikeDown };
    /// <summary>
    /// Palette stepped through by ChangeColor; it must hold at least one colour, since GetColor
    /// indexes it directly.
    /// </summary>
    public Color[] Colors;
    const float BallSize = 0.8f;
    /// <summary>
    /// Easy chunks are used while fewer than 6 chunks have been generated and the best score is
    /// below 6; see IsBasicPattern.
    /// </summary>
    const int ScoreHard = 6;
    const int PatternCountHard = 6;
    /// <summary>
    /// Counts AddPattern calls; the value 1 selects the Begin chunk.
    /// </summary>
    int patternCount = 0;
    #endregion

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Each listener added here is removed in OnDisable with the same method, so a disabled
        // controller stops reacting to events.
        EventCtrl.Instance.AddListener(EventName.LoudBegin, this.OnEvent_PlayerLoudBegin);
        EventCtrl.Instance.AddListener(EventName.LoudEnd, this.OnEvent_PlayerLoudEnd);

        EventCtrl.Instance.AddListener(EventName.EntityRemoveOutCamera, this.OnEvent_EntityRemoveOutCamera);

        MicCtrl.Instance.Use();
    }

    void OnDisable()
    {
        EventCtrl.Instance.RemoveListener(EventName.LoudBegin, this.OnEvent_PlayerLoudBegin);
        EventCtrl.Instance.RemoveListener(EventName.LoudEnd, this.OnEvent_PlayerLoudEnd);

        EventCtrl.Instance.RemoveListener(EventName.EntityRemoveOutCamera, this.OnEvent_EntityRemoveOutCamera);
    }

    /// <summary>
    /// The world size must be computed before AddFirstLand and the generators run, and lands must
    /// exist before the hero is placed on one.
    /// </summary>
    void Start()
    {
        state = State.Prepare;

        isPlayerActing = false;
        scoreDistanceCounter = 0;

        lands = new List<GameObject>();

        // Height is twice the orthographic size and width is height times aspect; size 5 at 16:9
        // gives a world 10 high and about 17.8 wide.
        worldHeight = Camera.main.orthographicSize * 2f;
        worldWidth = Camera.main.aspect * worldHeight;

        // 初始化第一塊地面
        AddFirstLand();

        // 初始化格數據
        for (int i = 0; i < 10; i++)
        {
            // Ten chunks are built ahead of time; the first call gets the Begin chunk because
            // patternCount becomes 1.
            AddPattern();
        }

        // 放置英雄
        runningLand = lands[0];
        Vector3 pos = hero.transform.position;
        // The hero starts 6.5 units right of the left edge, inside the first land, which spans 8
        // units from that edge.
        pos.x = -worldWidth / 2 + 6.5f;
        hero.transform.position = pos;

        Camera.main.GetComponent<CameraFollow>().UpdateWorld(worldWidth, worldHeight);

        PutHeroOnLand(runningLand);
        preHeroBound = hero.bottomCollider.bounds;

        // Update positions the hero directly and contacts arrive as trigger events to
        // ClassicHeroCtrl; GameOver reverses both settings.
        hero.GetComponent<Rigidbody2D>().isKinematic = true;
        hero.bottomCollider.isTrigger = true;

        hero.character.SetState(CharacterCtrl.State.Idle);

        SetScore(0);
    }

    private void SetScore(int value)
    {
        scoreValue = value;
        scoreText.text = value.ToString();
    }

    void Update()
    {
        // Nothing moves until the first loud event starts the battle, and movement stops once
        // GameOver is set.
        if (state != State.Battling)
        {
            return;
        }

        // Ceiling 0.3 below the top of the world; gravity only serves as a margin below it in the
        // quiet airborne branch.
        float maxY = worldHeight - 0.3f;
        float gravity = 0.1f;

        if (isPlayerActing)
        {
            // True when the hero stood still last frame, so the run animation is set only on the
            // frame it starts moving.
            bool movingXBefore = heroSpeed.x == 0;
            heroSpeed.x = HeroXSpeed;

            float amp = MicCtrl.Instance.Amp;

            if (heroState == HeroState.Land)
            {
                // Landed and quiet: run flat; landed and loud: launch at full upward speed.
                if (amp < JumpSensity)
                {
                    if (movingXBefore)
                    {
                        hero.character.SetState(CharacterCtrl.State.Run);
                    }

                    heroSpeed.y = 0;
                }
                else
                {
                    if (heroState != HeroState.Jump)
                    {
                        hero.character.SetState(CharacterCtrl.State.Jump);
                    }

                    heroSpeed.y = HeroMaxYSpeed;
                    heroState = HeroState.Jump;
                }
            }
            else if (heroState == HeroState.Jump)
            {
                // Loud and still rising: speed climbs toward the cap; otherwise it drops by 16 per
                // second, so at 60 fps each frame takes about 0.27 off it.
                if (amp > JumpSensity && heroSpeed.y > 0)
                {
                    heroSpeed.y = Mathf.Min(HeroMaxYSpeed, heroSpeed.y + Time.deltaTime * HeroYSpeedFactor);
                }
                else
                {
                    heroSpeed.y -= Time.deltaTime * HeroYSpeedFactor;
                }
            }
        }
        else
        {
            if (heroState == HeroState.Jump)
            {
                // Quiet in the air: the hero keeps running forward and falls.
                heroSpeed.x = HeroXSpeed;

                // Within 0.1 of the ceiling the speed is forced downward so a hero pinned at maxY
                // starts falling at once.
                if (hero.transform.position.y > maxY - gravity)
                {
                    heroSpeed.y = -0.5f;
                }

                heroSpeed.y -= Time.deltaTime * HeroYSpeedFactor;
            }
            else
            {
                // Landed and quiet: the hero stops, and the idle animation is set only on the
                // frame it stops.
                if (heroSpeed.x != 0)
                {
                    hero.character.SetState(CharacterCtrl.State.Idle);
                }

                heroSpeed.x = 0;
                heroSpeed.y = 0;
            }
        }

        // Plain velocity step; y is clamped at maxY so loud input cannot carry the hero off the
        // top.
        Vector3 pos = hero.transform.position + (heroSpeed * Time.deltaTime);

        if (pos.y > maxY)
        {
            pos.y = maxY;
        }

        // Taken before the move so the next bounds read spans this frame's path.
        preHeroBound = hero.bottomCollider.bounds;

        hero.transform.position = pos;

        // 距離得分
        {
            Bounds heroBound = hero.bottomCollider.bounds;
            // At 3.5 units per second a point comes about every 1.7 seconds; subtracting instead
            // of resetting keeps the leftover distance.
            scoreDistanceCounter += Mathf.Abs(heroBound.center.x - preHeroBound.center.x);
            if (scoreDistanceCounter > ScoreDistance)
            {
                scoreDistanceCounter -= ScoreDistance;
                SetScore(scoreValue + 1);
            }
        }

        if (hero.transform.position.y < 0)
        {
            // Falling below y = 0 ends the run with a 0.25 second wait before the game-over
            // screen.
            GameOver(0.25f);
        }
        else if (heroState == HeroState.Jump)
        {
            // check land

            Bounds curHeroBound = hero.bottomCollider.bounds;
            // The paths of the bottom corners, and below their midpoint, are tested against each
            // land's top edge, built from its centre and scale.
            Vector3 preBottomRightPoint = new Vector3(preHeroBound.max.x, preHeroBound.min.y, 0);
            Vector3 curBottomRightPoint = new Vector3(curHeroBound.max.x, curHeroBound.min.y, 0);

            Vector3 preBottomLeftPoint = preHeroBound.min;
            Vector3 curBottomLeftPoint = curHeroBound.min;

            for (int i = 0; i < lands.Count; i++)
            {
                Vector3 leftPoint = lands[i].transform.position + new Vector3(-lands[i].transform.localScale.x / 2, lands[i].transform.localScale.y / 2, 0);
                Vector3 rightPoint = lands[i].transform.position + new Vector3(lands[i].transform.localScale.x / 2, lands[i].transform.localScale.y / 2, 0);


                // put on land?
                if (MathUtil.CheckLineSegmentIntersection(preBottomRightPoint, curBottomRightPoint, leftPoint, rightPoint))
                {
                    // Right corner crossing a top: moving down onto the current or a new land
                    // lands the hero, and crossing a different land's top while rising ends the
                    // game; a right-corner hit stops the loop.
                    if (lands[i] == runningLand && preBottomRightPoint.y > curBottomRightPoint.y)
                    {
                        // 同一塊地面上
                        PutHeroOnLand(lands[i]);
                    }
                    else if (lands[i] != runningLand && preBottomRightPoint.y < curBottomRightPoint.y)
                    {
                        // 上一塊地面到新的地面
                        GameOver();
                    }
                    else if (lands[i] != runningLand && preBottomRightPoint.y > curBottomRightPoint.y)
                    {
                        // 新的地面到新的地面
                        PutHeroOnLand(lands[i]);
                    }

                    break;
                }
                else if (MathUtil.CheckLineSegmentIntersection(preBottomLeftPoint, curBottomLeftPoint, leftPoint, rightPoint))
                {
                    // The left corner follows the same rules, but the loop goes on checking later
                    // lands after it.
                    if (lands[i] == runningLand && preBottomLeftPoint.y > curBottomLeftPoint.y)
                    {
                        // 同一塊地面上
                        PutHeroOnLand(lands[i]);
                    }
                    else if (lands[i] != runningLand && preBottomLeftPoint.y < curBottomLeftPoint.y)
                    {
                        // 上一塊地面到新的地面
                        GameOver();
                    }
                    else if (lands[i] != runningLand && preBottomLeftPoint.y > curBottomLeftPoint.y)
                    {
                        // 新的地面到新的地面
                        PutHeroOnLand(lands[i]);
                    }
                }
                else if (preBottomRightPoint.y > curBottomRightPoint.y && MathUtil.CheckLineSegmentIntersection((preBottomLeftPoint + preBottomRightPoint) / 2, (curBottomLeftPoint + curBottomRightPoint) / 2, leftPoint, rightPoint))
                {
                    // A downward midpoint crossing also lands the hero, catching for example a
                    // land narrower than the collider that passes between both corners.
                    PutHeroOnLand(lands[i]);
                }
                else
                {
                    // dig into land?
                    var bottomPoint = lands[i].transform.position + new Vector3(-lands[i].transform.localScale.x / 2, -lands[i].transform.localScale.y / 2, 0);
                    // Otherwise the right corner's path crossing the land's left face, from
                    // top-left to bottom-left corner, means the hero ran into its side.
                    if (MathUtil.CheckLineSegmentIntersection(preBottomRightPoint, curBottomRightPoint, leftPoint, bottomPoint))
                    {
                        GameOver();
                    }
                }
            }
        }
        else if (heroState == HeroState.Land)
        {
            // check slip out

            if (hero.bottomCollider.bounds.min.x > runningLand.transform.position.x + runningLand.transform.localScale.x / 2)
            {
                // Once the collider's left edge passes the running land's right edge, the hero
                // goes airborne with zero vertical speed and falls through the Jump branch.
                heroState = HeroState.Jump;
                heroSpeed.y = 0;
                hero.character.SetState(CharacterCtrl.State.Jump);
            }
        }
    }

    void PutHeroOnLand(GameObject land)
    {
        // Vertical speed is not reset here; the Land branch of the next Update sets it to zero or
        // to a launch.
        heroState = HeroState.Land;
        runningLand = land;

        var pos = hero.transform.position;
        pos.y = land.transform.position.y + land.transform.localScale.y / 2f + 0.93f; // 0.93是英雄高度的一半
        hero.transform.position = pos;
    }

    void OnPlayerActingBegin()
    {
        // After GameOver input is ignored; the first call in Prepare starts the battle and fades
        // the tutorial button over 0.2 seconds, then deactivates it.
        if (state != State.Prepare && state != State.Battling)
        {
            return;
        }

        isPlayerActing = true;

        if (state == State.Prepare)
        {
            state = State.Battling;

            ActionUtil.FadeOutUI(this, tutorBtn, 0.2f);
            ActionUtil.RunAction(this, 0.2f, ()=> { tutorBtn.SetActive(false); });
        }
    }

    void OnPlayerActingEnd()
    {
        isPlayerActing = false;
    }

    protected void OnEvent_PlayerLoudBegin(object sender, object arg)
    {
        OnPlayerActingBegin();
    }

    protected void OnEvent_PlayerLoudEnd(object sender, object arg)
    {
        OnPlayerActingEnd();
    }

    public void OnHeroContact(GameObject obj)
    {
        // Contacts after GameOver are ignored, so the sound and GameOver run once; only saws,
        // spikes and blocks, judged by tag, hurt the hero.
        if (state == State.GameOver)
        {
            return;
        }

        if (obj.CompareTag("classic-saw") || obj.CompareTag("classic-spike") || obj.CompareTag("classic-block"))
        {
            // 破壞
            contactAudioSource.Play();

            // After GameOver, which makes the body dynamic; a kinematic body ignores torque.
            GameOver();
            // Negative torque spins the body clockwise as it falls.
            hero.GetComponent<Rigidbody2D>().AddTorque(-8f, ForceMode2D.Force);
        }
    }

    void GameOver(float delayTime = 1.5f)
    {
        // Setting the state first makes Update and OnHeroContact stop acting; the hero then
        // tumbles under physics with triple gravity, the camera stops following, and after
        // delayTime seconds the score goes to GameCtrl.
        state = State.GameOver;
        Debug.Log("gameover");

        hero.bottomCollider.isTrigger = false;
        hero.GetComponent<Rigidbody2D>().isKinematic = false;
        hero.GetComponent<Rigidbody2D>().gravityScale = 3;

        Camera.main.GetComponent<CameraFollow>().DontFollow();

        ActionUtil.RunAction(this, delayTime, () =>
        {
            GameCtrl.Instance.ToGameOver(scoreValue);
        });
    }

    IEnumerator CoroutineGameOverFalling(float forceSign)
    {
        while (true)
        {
            hero.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 3f * forceSign);
            hero.GetComponent<Rigidbody2D>().AddTorque(-2f * forceSign);
            yield return null;
        }
    }

    protected void OnEvent_EntityRemoveOutCamera(object sender, object arg)
    {
        // arg must be a GameObject; dropping lands that left the camera keeps the landing loop to
        // lands still in play.
        var go = (GameObject)arg;
        if (go.CompareTag("classic-land"))
        {
            lands.Remove(go);

            // Each chunk's final land carries this name, so every chunk that scrolls away is
            // replaced by one new chunk.
            if (go.name.Equals("last-land"))
            {
                AddPattern();
            }
        }
    }

    void AddPattern()
    {
        patternCount++;

        List<Pattern> list = new List<Pattern>();

        if (patternCount == 1)
        {
            list.Add(Pattern.Begin);
        }
        else if (IsBasicPattern())
        {
            // The basic list holds Land, SpikeUp, SpikeDown and Land again, so Land is listed
            // twice; the full list adds Block, Saw and Mix for seven entries.
            list.AddRange(PatternBasic);

            list.Add(Pattern.Land);
        }
        else
        {
            list.AddRange(PatternBasic);

            list.Add(Pattern.Land);
            list.Add(Pattern.Block);
            list.Add(Pattern.Saw);
            list.Add(Pattern.Mix);
        }

        Pattern pattern = MathUtil.GetRandomItem(list);
        // Each chunk starts on the next palette colour; Land chunks step again for every extra
        // land.
        ChangeColor();

        if (pattern == Pattern.Begin)
        {
            AddPattern_Begin();
        }
        else if (pattern == Pattern.Land)
        {
            // The integer Range excludes its maximum, so this builds 1 to 3 lands.
            AddPattern_Land(UnityEngine.Random.Range(1, 4), false, false);
        }
        else if (pattern == Pattern.SpikeDown)
        {
            AddPattern_LandSpikeDown();
        }
        else if (pattern == Pattern.SpikeUp)
        {
            AddPattern_LandSpikeUp();
        }
        else if (pattern == Pattern.Saw)
        {
            AddPattern_Saw();
        }
        else if (pattern == Pattern.Block)
        {
            AddPattern_Block();
        }
        else if (pattern == Pattern.Mix)
        {
            AddPattern_LandMix();
        }
        else
        {
            Debug.LogError("not match pattern");
        }

        // Marks the chunk's final land for OnEvent_EntityRemoveOutCamera; AddLand renames every
        // land it spawns, so a pooled object loses any old mark.
        lands[lands.Count - 1].name = "last-land";
    }

    /// <summary>
    /// 是否為基本格式(主要是面對新玩家)
    /// </summary>
    /// <returns></returns>
    bool IsBasicPattern()
    {
        // Counting the Begin chunk, easy mode covers chunks 1 to 5, and only for players whose
        // best score is below 6.
        return patternCount < PatternCountHard && Setting.GetBestScore() < ScoreHard;
    }

    /// <summary>
    /// Static, so the palette position carries over from one battle to the next.
    /// </summary>
    private static int colorIdx = 0;

    Color GetColor()
    {
        // Falls back to the first colour if the index no longer fits, for example after Colors
        // shrinks.
        if (colorIdx < 0 || colorIdx >= Colors.Length)
        {
            colorIdx = 0;
        }

        return Colors[colorIdx];
    }

    void ChangeColor()
    {
        colorIdx++;
        if (colorIdx >= Colors.Length)
        {
            colorIdx = 0;
        }
    }

    #region Add entity

    void AddFirstLand()
    {
        // 8 wide and 4.5 tall, flush with the left screen edge and resting on y = 0.
        float width = 8f;
        float height = 4.5f;
        AddLand(new Vector3(-worldWidth / 2 + width / 2, height / 2, 0), width, height);
    }

    float GetPatternDistance()
    {
        // A gap of 1.5 to 2.9 units in steps of 0.1.
        return UnityEngine.Random.Range(15, 30) * 0.1f;
    }

    float GetLandHeight(bool withSmall = false)
    {
        // Lands rest on y = 0, so a land's top equals its height, and the result is the next
        // land's top.
        float preLandMaxY = lands[lands.Count - 1].transform.position.y + lands[lands.Count - 1].transform.localScale.y / 2f;
        // Steps are 0.5, 1.0 or 1.5 with withSmall, else up to 2.0; the step goes down on a coin
        // flip or when going up would pass worldHeight minus 4.
        float diff = withSmall ? UnityEngine.Random.Range(1, 4) * 0.5f : UnityEngine.Random.Range(1, 5) * 0.5f;
        if (preLandMaxY + diff > worldHeight - 4f || UnityEngine.Random.value < 0.5f)
        {
            diff *= -1;
        }
        float land = preLandMaxY + diff;
        // Floor at 1: a previous top of exactly 1 climbs by 0.5 to 2.0 instead of dropping, and
        // any other low result is clamped; a top of 1.5 stepping down 1.0 gives 1.
        if (preLandMaxY == 1 && land < 1)
        {
            land = preLandMaxY + UnityEngine.Random.Range(1, 5) * 0.5f;
        }
        else if (land < 1)
        {
            land = 1;
        }

        return land;
    }

    void AddSpikeDown(float beginX, float landHeight, int count)
    {
        // Spikes sit edge to edge from beginX with bases 0.02 below landHeight, overlapping the
        // land top.
        for (int i = 0; i < count; i++)
        {
            GameObject spike = PoolCtrl.Instance.GetObject(EntityType.ClassicSpike);
            spike.transform.localScale = new Vector3(SpikeSize, SpikeSize, 1);
            spike.transform.rotation = Quaternion.identity;
            spike.transform.position = new Vector3(beginX + SpikeSize / 2 + i * SpikeSize, landHeight + SpikeSize / 2 - 0.02f, 0);
            spike.GetComponent<SpriteRenderer>().color = GetColor();
        }
    }

    void AddBall(float x, float landHeight)
    {
        GameObject ball = PoolCtrl.Instance.GetObject(EntityType.ClassicBall);

        Vector3 endPos = new Vector3(x, landHeight + BallSize / 2, 0);
        // The ball drops from 4 units above its resting spot in easy mode and from 3 later; its
        // centre rests half a ball above landHeight.
        Vector3 fromPos = endPos + Vector3.up * (IsBasicPattern()? 4 : 3);
        ball.GetComponent<ClassicBallCtrl>().StartAnimate(fromPos, endPos);

        ball.GetComponent<SpriteRenderer>().color = GetColor();

        ball.transform.localScale = new Vector3(BallSize, BallSize, 1);
    }

    void AddPattern_Begin()
    {
        int counter = GameCtrl.Instance.GetPlayCounter();
        // While the play counter is under 4 this makes four lands with 1.0 to 1.9 gaps; later 2 to
        // 4 lands with 2.0 to 2.9 gaps.
        AddPattern_Land((counter < 4) ? 4 : UnityEngine.Random.Range(2, 5), counter < 4, true);
    }

    void AddPattern_LandMix()
    {
        // 利用的格子設定
        GameObject preLand = lands[lands.Count - 1];
        float y = preLand.transform.position.y + preLand.transform.localScale.y / 2f;

        // 開始的 X 座標
        float x = preLand.transform.position.x + preLand.transform.localScale.x / 2f + GetPatternDistance();

        // 生成物格數
        int count = UnityEngine.Random.Range(2, 5);

        // Grows with each obstacle and gap and becomes the width of the single land holding them
        // all.
        float counterX = 0;

        // The top is a random 2.0 to 4.4, kept within 2.5 above and 1.3 below the previous top; a
        // previous top of 1 leaves 2.0 to 3.5.
        float endY = Mathf.Min(UnityEngine.Random.Range(20, 45) * 0.1f, y + 2.5f);
        endY = Mathf.Max(endY, y - 1.3f);

        // Codes: 1 a saw track, 2 a spike row, 3 a ball; each of the three appears once in
        // shuffled order.
        List<int> sequence = new List<int>() { 1, 2, 3 };
        sequence = MathUtil.GetShuffle(sequence);
        // count minus 3 is at most 1, so one extra spike row or ball is added only when count is
        // 4.
        for (int i = 0, end = count - sequence.Count; i < end; i++)
        {
            sequence.Add(UnityEngine.Random.Range(2, 4));
        }

        for (int i = 0; i < sequence.Count; i++)
        {
            // Lead-in space before the first obstacle unless it is a saw.
            if (i == 0 && sequence[i] != 1)
            {
                counterX += UnityEngine.Random.Range(22, 27) * 0.1f;
            }

            if (sequence[i] == 1)
            {
                // Saw tracks are 6.0 to 7.9 wide.
                float width = UnityEngine.Random.Range(60, 80) * 0.1f;
                AddSaw(x + counterX, x + counterX + width, endY);
                counterX += width;
            }
            else if (sequence[i] == 2)
            {
                int spikeCount = UnityEngine.Random.Range(1, 5);
                AddSpikeDown(x + counterX, endY, spikeCount);
                counterX += spikeCount * SpikeSize;

                // No gap is left before a following saw; otherwise 2.8 after a single spike or 2.5
                // after a longer row.
                if (i + 1 < sequence.Count && sequence[i + 1] == 1)
                {
                    counterX += 0;
                }
                else
                {
                    counterX += spikeCount == 1 ? 2.8f : 2.5f;
                }
            }
            else
            {
                AddBall(x + counterX + BallSize / 2, endY);
                counterX += BallSize;
                if (i + 1 < sequence.Count && sequence[i + 1] == 1)
                {
                    counterX += 0;
                }
                else
                {
                    counterX += UnityEngine.Random.Range(25, 35) * 0.1f;
                }
            }
        }

        // The land's left edge sits at x and its width equals the accumulated counterX, with its
        // top at endY.
        AddLand(new Vector3(x + counterX / 2f, endY / 2f, 0), counterX, endY);
    }

    void AddPattern_LandSpikeDown()
    {
        // 利用的格子設定
        GameObject preLand = lands[lands.Count - 1];

        // 開始的 X 座標
        float x = preLand.transform.position.x + preLand.transform.localScale.x / 2f + GetPatternDistance();
        float counterX = 0;

        float height = GetLandHeight();
        // One to four spike groups on one land; only the first gets a lead-in margin.
        int count = UnityEngine.Random.Range(1, 5);
        for (int i = 0; i < count; i++)
        {
            float beginMarginX = 0;
            if (i == 0)
            {
                beginMarginX = IsBasicPattern() ? UnityEngine.Random.Range(22, 27) * 0.1f : UnityEngine.Random.Range(18, 23) * 0.1f;
            }

            counterX += beginMarginX;

            // 生成物格數
            int spikeCount = IsBasicPattern() ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(1, 5);
            // Easy mode uses 1 to 3 spikes with 3.0 to 3.5 gaps; later 1 to 4 spikes with 2.5
            // gaps, or 2.8 after a single spike.
            float spikeInterval = IsBasicPattern() ? UnityEngine.Random.Range(30, 36) * 0.1f : (spikeCount > 1) ? 2.5f : 2.8f;
            AddSpikeDown(x + counterX, height, spikeCount);
            // The gap after the last group is also part of the land, leaving run-off before its
            // edge.
            counterX += spikeCount * SpikeSize + spikeInterval;
        }

        AddLand(new Vector3(x + counterX / 2f, height / 2f, 0), counterX, height);
    }

    private void AddPattern_Land(int count, bool widthEasy, bool withFamiliar)
    {
        for (int i = 0; i < count; i++)
        {
            if (i > 0)
            {
                // The first land uses the colour AddPattern set; each further land takes the next.
                ChangeColor();
            }

            // 難度
            float difficulty = UnityEngine.Random.value;

            // 寬度
            float width;
            float distance;
            bool withSmall = widthEasy || withFamiliar;
            // Wide lands (3.5 to 4.9) are forced for easy and familiar chunks and otherwise come
            // with a 25% chance, with 3.0 to 3.9 gaps in that last case.
            if (widthEasy || withFamiliar || difficulty < 0.25f)
            {
                width = UnityEngine.Random.Range(35, 50) * 0.1f;
                if (widthEasy)
                {
                    distance = UnityEngine.Random.Range(10, 20) * 0.1f;
                }
                else if (withFamiliar)
                {
                    distance = UnityEngine.Random.Range(20, 30) * 0.1f;
                }
                else
                {
                    distance = UnityEngine.Random.Range(30, 40) * 0.1f;
                }
            }
            else if (difficulty < 0.7f || IsBasicPattern())
            {
                // Narrow lands with short gaps and small height steps, used below 0.7 or in easy
                // mode.
                width = UnityEngine.Random.Range(10, 16) * 0.1f;
                distance = UnityEngine.Random.Range(18, 25) * 0.1f;
                withSmall = true;
            }
            else
            {
                // Otherwise narrow lands with long 3.5 to 4.4 gaps and full height steps.
                width = UnityEngine.Random.Range(10, 20) * 0.1f;
                distance = UnityEngine.Random.Range(35, 45) * 0.1f;
            }

            // 高度
            float height = GetLandHeight(withSmall);

            GameObject preLand = lands[lands.Count - 1];
            float x = preLand.transform.position.x + preLand.transform.localScale.x / 2f + distance;
            // alone is true whenever lands is non-empty, so each of these lands may become a thin
            // slab in AddLand.
            AddLand(new Vector3(x + width / 2f, height / 2f, 0), width, height, lands.Count == 0 ? false : true);
        }
    }

    void AddPattern_LandSpikeUp()
    {
        // 利用的格子設定
        GameObject preLand = lands[lands.Count - 1];

        // 前置格子
        float lastWidth = UnityEngine.Random.Range(18, 28) * 0.1f;
        // A lead-in land capped at height 5, then a ground land under a ceiling block lined with
        // spikes.
        float lastHeight = Mathf.Min(GetLandHeight(), 5f);
        // 開始的 X 座標
        float lastAddX = preLand.transform.position.x + preLand.transform.localScale.x / 2f + GetPatternDistance() + lastWidth / 2f;
        AddLand(new Vector3(lastAddX, lastHeight / 2f, 0), UnityEngine.Random.Range(18, 28) * 0.1f, lastHeight, true);
        ChangeColor();

        preLand = lands[lands.Count - 1];

        // 利用的格子設定
        float preLandY = preLand.transform.position.y + preLand.transform.localScale.y / 2f;

        // 放浮空地準備
        float topLandHeight = 3.8f;
        float topLandDistance = 1f;

        // Always true in easy mode, else a coin flip; when true, the ground land has no side
        // margins and so lies exactly under the block.
        bool upAndDown = IsBasicPattern() || UnityEngine.Random.value < 0.5f;
        float atUpMarginX = upAndDown ? UnityEngine.Random.Range(20, 30) * 0.1f : GetPatternDistance();
        // 開始的 X 座標
        float startX = preLand.transform.position.x + preLand.transform.localScale.x / 2f + atUpMarginX;
        float marginLeft = upAndDown ? 0 : UnityEngine.Random.Range(15, 20) * 0.1f;
        float marginRight = upAndDown ? 0 : UnityEngine.Random.Range(15, 25) * 0.1f;
        // 30% chance of 3 or 4 spikes, else 6 to 8.
        int blockSpikeCount = UnityEngine.Random.value < 0.3f ? UnityEngine.Random.Range(3, 5) : UnityEngine.Random.Range(6, 9);
        float upLandWidth = marginLeft + blockSpikeCount * SpikeSize + marginRight;
        // The ground top lies from the lead-in top up to 2 above it, kept at least 4.8 below the
        // top of the world.
        float upLandHeight = UnityEngine.Random.Range(preLandY, Mathf.Min(worldHeight - topLandDistance - topLandHeight, preLandY + 2f));
        AddLand(new Vector3(startX + upLandWidth / 2f, upLandHeight / 2f, 0), upLandWidth, upLandHeight);

        // 天花板方塊
        float blockHeight = upAndDown ? topLandHeight : 2.3f;
        // The clear height between the ground top and the spike tips is about blockHeight: with a
        // world 10 high, ground 2 and blockHeight 3.8, the block is 3.6 tall from y 6.4 to 10 and
        // the spikes reach about 5.8.
        float blockUpLandHeight = worldHeight - upLandHeight - blockHeight - SpikeSize;
        GameObject blockGo = PoolCtrl.Instance.GetObject(EntityType.ClassicBlock);
        blockGo.transform.localScale = new Vector3(blockSpikeCount * SpikeSize, blockUpLandHeight, 1);
        blockGo.transform.position = new Vector3(startX + marginLeft + blockSpikeCount * SpikeSize / 2, worldHeight - blockUpLandHeight / 2, 0);
        blockGo.GetComponent<SpriteRenderer>().color = GetColor();

        // put spike up
        for (int i = 0; i < blockSpikeCount; i++)
        {
            GameObject spike = PoolCtrl.Instance.GetObject(EntityType.ClassicSpike);
            spike.transform.localScale = new Vector3(SpikeSize, SpikeSize, 1);
            // Turned 180 degrees so the points face down, overlapping the block's underside by
            // 0.02.
            spike.transform.rotation = Quaternion.Euler(0, 0, 180);
            spike.transform.position = new Vector3(startX + marginLeft + SpikeSize / 2 + i * SpikeSize, worldHeight - blockUpLandHeight - SpikeSize / 2 + 0.02f, 0);
            spike.GetComponent<SpriteRenderer>().color = GetColor();
        }
    }

    void AddPattern_Block()
    {
        // 利用的格子設定
        GameObject preLand = lands[lands.Count - 1];

        // 開始的 X 座標
        float x = preLand.transform.position.x + preLand.transform.localScale.x / 2f + GetPatternDistance();

        float floorY = GetLandHeight();

        // counterX tracks the right edge of the latest ball; the first ball comes after a lead of
        // 2.5 to 2.9 in easy mode, or 2.0 to 2.9 plus a ball width later.
        float counterX = IsBasicPattern() ? UnityEngine.Random.Range(25, 30) * 0.1f : UnityEngine.Random.Range(20, 30) * 0.1f + BallSize;
        int ballCount = IsBasicPattern() ? 1 : UnityEngine.Random.Range(1, 4);
        for (int i = 0; i < ballCount; i++)
        {
            if (i > 0)
            {
                // Each later ball adds a 2.5 to 3.9 gap plus one ball width.
                counterX += UnityEngine.Random.Range(25, 40) * 0.1f + BallSize;
            }

            AddBall(x + counterX - BallSize / 2, floorY);
        }

        // Run-off after the last ball, which becomes part of the land's width.
        counterX += IsBasicPattern() ? UnityEngine.Random.Range(20, 30) * 0.1f : UnityEngine.Random.Range(15, 30) * 0.1f;

        AddLand(new Vector3(x + counterX / 2f, floorY / 2f, 0), counterX, floorY);
    }

    void AddPattern_Saw()
    {
        // 利用的格子設定
        GameObject preLand = lands[lands.Count - 1];

        // 開始的 X 座標
        float x = preLand.transform.position.x + preLand.transform.localScale.x / 2f + GetPatternDistance();
        // A land 4.0 to 5.9 wide with a saw moving across its full width.
        float w = UnityEngine.Random.Range(40, 60) * 0.1f;

        float floorY = GetLandHeight();

        AddLand(new Vector3(x + w / 2f, floorY / 2f, 0), w, floorY);

        AddSaw(x, x + w, floorY);
    }

    void AddSaw(float beginX, float endX, float landHeight)
    {
        GameObject saw = PoolCtrl.Instance.GetObject(EntityType.ClassicSaw);
        saw.transform.localScale = new Vector3(SawSize, SawSize, 1);
        // Endpoints are inset by half a saw so it stays over the span, and the centre sits 0.02
        // low so the saw overlaps the land top.
        saw.GetComponent<ClassicSawCtrl>().StartAnimate(new Vector3(beginX + SawSize / 2f, landHeight + SawSize / 2f - 0.02f, 0), new Vector3(endX - SawSize / 2f, landHeight + SawSize / 2f - 0.02f, 0));
        saw.GetComponent<SpriteRenderer>().color = GetColor();
    }

    void AddLand(Vector3 pos, float width, float height, bool alone = false)
    {
        var go = PoolCtrl.Instance.GetObject(EntityType.ClassicLand);
        // Reset so a pooled object drops any last-land mark from earlier use.
        go.name = "land";

        var color = GetColor();
        go.GetComponent<SpriteRenderer>().color = color;

        // An alone land becomes a 0.52-thick slab half the time.
        if (alone && UnityEngine.Random.value < 0.5f)
        {
            go.transform.localScale = new Vector3(width, 0.52f, 1);    
        }
        else
        {
            go.transform.localScale = new Vector3(width, height, 1);
        }
        // pos is the centre at full height; this keeps the top at pos.y + height/2 whatever scale
        // was chosen: pos.y 1.5, height 3 and a slab give y 2.74, top still at 3.
        go.transform.position = pos + Vector3.up * height / 2 + Vector3.down * go.transform.localScale.y / 2;
        lands.Add(go);
    }

    #endregion

    #region UI 事件

    public void OnTouchBtn_Tutor()
    {
        // The tutorial opens only before the battle starts.
        if (state != State.Prepare)
        {
            return;
        }

        GameCtrl.Instance.ToTutor();
    }

    #endregion UI 事件
}
