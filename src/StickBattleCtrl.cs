/*
 * Runs the stick round. Start places a starting column at the left edge, puts the hero on it, and
 * adds the first target column. A press, from the mouse or a LoudBegin event, starts StartStick.
 * The stick grows while the press is held, then falls flat to the right. If its tip lands on the
 * target, the hero walks there, a new target is added and the score rises. If it misses, the hero
 * walks to the tip, falls under physics, and the game ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;

public class StickBattleCtrl : MonoBehaviour
{
    /// <summary>
    /// Prepare lasts until the first press; GameOver makes OnPlayerActingBegin ignore all further
    /// presses.
    /// </summary>
    enum State
    {
        Invalid,
        Prepare,
        Battling,
        GameOver,
    }

	public GameObject hero;
    public Text scoreText;
	public static StickBattleCtrl Instance { get ; private set ; }

    /// <summary>
    /// The column the hero must reach next; AddTargetCol replaces it, so the hero stands on the
    /// previous one.
    /// </summary>
    StickColCtrl targetCol;
    int colCounter;
    int scoreValue;

    /// <summary>
    /// True from press to release; StartStick grows the stick only while it stays true.
    /// </summary>
    bool isPlayerActing;
    /// <summary>
    /// False while a StartStick run is active, so a second press cannot start an overlapping stick.
    /// </summary>
    bool isHeroIdle;
    State state;
    /// <summary>
    /// Visible area in world units; for example orthographicSize 5 and aspect 0.5625 give height 10
    /// and width 5.625.
    /// </summary>
    public float worldWidth { get ;private set ; }
    public float worldHeight { get ; private set ; }
    GameObject stick;

    const float ColCenterWidth = 0.2f;
    const float HeroWidth = 1f;
    const float HeroHeight = 1f;
    /// <summary>
    /// Also the unit for every gap and width range picked by the GetDx_ and GetW_ helpers.
    /// </summary>
    const float StickWidth = 0.1f;
    const float HeroGap = 0.2f;
    const float ColHeight = 5.9f;
    const float BeginWidth = 2f;
    const float HeroMoveSpeed = 15f;
    //棍子单位时间长度
    const float StickScaleSpeed = 10f;
    //棍子单位时间角度
    const float StickRotateSpeed = 400f;

    void Awake()
    {
		Instance = this;
    }

    void Start()
    {
        state = State.Prepare;
        isPlayerActing = false;
        colCounter = 0;
        stick = null;
        isHeroIdle = true;
        SetScore(0);

        worldHeight = Camera.main.orthographicSize * 2;
        worldWidth = Camera.main.aspect * worldHeight;

        // Order matters: with targetCol still null, the first call builds the starting column, and
        // the hero must be placed on it before the second call replaces targetCol.
        AddTargetCol();

        hero.transform.position = GetHeroPosWithTargetCol();

        AddTargetCol();

        Camera.main.GetComponent<CameraFollow>().UpdateWorld(worldWidth, worldHeight);

        // Kinematic keeps the hero from falling until a miss turns physics on.
        hero.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    void OnEnable()
    {
        // Needs EventCtrl.Instance set before this runs; OnDisable removes the same two handlers.
        EventCtrl.Instance.AddListener(EventName.LoudBegin, OnEvent_PlayerLoudBegin);
        EventCtrl.Instance.AddListener(EventName.LoudEnd, OnEvent_PlayerLoudEnd);
    }

    void OnDisable()
    {
        EventCtrl.Instance.RemoveListener(EventName.LoudBegin, OnEvent_PlayerLoudBegin);
        EventCtrl.Instance.RemoveListener(EventName.LoudEnd, OnEvent_PlayerLoudEnd);
    }

    /// <summary>
    /// Stands the hero on top of targetCol, its right side HeroGap inside the column's right edge.
    /// For a column at x 0 with scale 2 by 5.9, x = 0 + 1 - 0.5 - 0.2 = 0.3, and y = column y +
    /// 2.95 + 0.5.
    /// </summary>
    Vector3 GetHeroPosWithTargetCol()
    {
        float w = targetCol.transform.localScale.x;
        float h = targetCol.transform.localScale.y;
        return targetCol.transform.position 
            + new Vector3(w / 2, h / 2, 0)
            + new Vector3(-HeroWidth / 2, HeroHeight / 2, 0)
            + new Vector3(-HeroGap, 0, 0);
    }

    void AddTargetCol()
    {
        // After Start's two calls colCounter is 2, so only the first target is forced to pattern
        // 1.
        colCounter += 1;

        float w;
        float x;
        if (targetCol == null)
        {
            w = BeginWidth;
            // Left edge flush with the screen's left edge: for width 5.625, x = -2.8125 + 1 =
            // -1.8125.
            x = -worldWidth/2 + w/2;
        }
        else
        {
            int t = 1;
            if (colCounter < 3)
            {
                t = 1;
            }
            else
            {
                 // The int overload excludes its maximum, so t is 1, 2 or 3.
                 t = UnityEngine.Random.Range(1, 4);
            }

            float gap = 0;
            if (t == 1)
            {
                float r = UnityEngine.Random.value;
                if (r < 0.5f)
                {
                    //l,v
                    w = GetW_L();
                    gap = GetDx_V();
                }
                else
                {
                    //l,l
                    w = GetW_L();
                    gap = GetDx_L();
                }
            }
            else if (t == 2)
            {
                float r = UnityEngine.Random.value;
                if (r < 0.3f)
                {//v,v
                    w = GetW_V();
                    gap = GetDx_V();
                }
                else if (r < 0.6f)
                {//n,n
                    w = GetW_N();
                    gap = GetDx_N();

                }
                else
                {
                    //n,v
                    w = GetW_N();
                    gap = GetDx_V();
                }
            }
            else
            {
                float r = UnityEngine.Random.value;
                if (r < 0.5)
                {
                    //v,l
                    w = GetW_V();
                    gap = GetDx_L();
                }
                else
                {
                    //n,l
                    w = GetW_N();
                    gap = GetDx_L();
                }
            }

            // Keeps BeginWidth plus gap plus width within one screen; e.g. width 5.625, w 3 and
            // gap 8 clamp gap to 0.625. A column wider than the room left narrows to it, so the
            // gap never turns negative.
            if (BeginWidth + gap + w > worldWidth)
            {
                w = Mathf.Min(w, worldWidth - BeginWidth);
                gap = worldWidth - w - BeginWidth;
            }

            // Left edge sits gap past the previous column's right edge. Starting column -1.8125,
            // width 2, right edge -0.8125; after the clamp with w 1.5 and gap 2.125, x = -0.8125 +
            // 2.125 + 0.75 = 2.0625, so the right edge meets the screen edge at 2.8125.
            x = targetCol.transform.position.x + targetCol.width / 2 + gap + w / 2;
        }

        targetCol = PoolCtrl.Instance.GetObject(EntityType.StickColumn).GetComponent<StickColCtrl>();
        // Later hit tests read width, so it must match the x scale set below.
        targetCol.width = w;
        // The column bottom meets the bottom of the starting view.
        targetCol.transform.position = new Vector3(x, -worldHeight / 2 + ColHeight / 2, 0);
        targetCol.transform.localScale = new Vector3(w, ColHeight, 1);

        GameObject go = PoolCtrl.Instance.GetObject(EntityType.StickColCenter);
        go.transform.localScale = new Vector3(ColCenterWidth, ColCenterWidth, 1);
        // Puts the marker's top flush with the column top, centered, marking the bonus spot.
        go.transform.position = targetCol.transform.position + Vector3.up * (ColHeight / 2 - ColCenterWidth / 2);   
    }

    /// <summary>
    /// Every helper returns a whole multiple of StickWidth with the upper bound excluded: GetDx_N
    /// 0.8 to 1.2, GetDx_V 2.8 to 3.8, GetDx_L 7.0 to 8.0, GetW_N 0.7 to 0.9, GetW_V 1.2 to 2.1,
    /// GetW_L 2.8 to 4.2.
    /// </summary>
    float GetDx_N()
    {
        return UnityEngine.Random.Range(8, 13) * StickWidth;
    }

    float GetDx_V()
    {
        return UnityEngine.Random.Range(28, 39) * StickWidth;
    }

    float GetDx_L()
    {
        return UnityEngine.Random.Range(70, 81) * StickWidth;
    }

    float GetW_N()
    {
        return UnityEngine.Random.Range(7, 10) * StickWidth;
    }

    float GetW_V()
    {
        return UnityEngine.Random.Range(12, 22) * StickWidth;
    }

    float GetW_L()
    {
        return UnityEngine.Random.Range(28, 43) * StickWidth;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            OnPlayerActingBegin();
        }
        // Not else: a quick tap can press and release in the same frame.
        if(Input.GetMouseButtonUp(0))
        {
            OnPlayerActingEnd();
        }
    }

    IEnumerator StartStick()
    {
        isHeroIdle = false;

        stick = PoolCtrl.Instance.GetObject(EntityType.Stick);
        // A pooled stick may keep the previous round's rotation and length, so both are reset.
        stick.transform.rotation = Quaternion.identity;
        stick.transform.localScale = new Vector3(StickWidth, 1, 1);
        // Hero half width 0.5 plus HeroGap puts the column edge 0.7 right of the hero; a 0.1 wide
        // stick centered at 0.65 ends on that edge.
        stick.transform.position = hero.transform.position + Vector3.right * 0.65f;
        while (isPlayerActing)
        {
            stick.transform.localScale += Vector3.up * StickScaleSpeed * Time.deltaTime;
            Vector3 p = stick.transform.position;
            // Keeps the stick's bottom on the column top, so growing at 10 units per second
            // extends it only upward.
            stick.transform.position = new Vector3(p.x, -worldHeight / 2 + ColHeight + stick.transform.localScale.y / 2, p.z);
            yield return null;
        }
        
        float angleCounter = 0;
        // Bottom right corner of the stick, on the column's top right edge; turning about
        // Vector3.back is clockwise, laying the stick flat to the right.
        Vector3 pivot = stick.transform.position + new Vector3(StickWidth / 2, -stick.transform.localScale.y / 2, 0);
        while(angleCounter < 90)
        {
            float da = StickRotateSpeed * Time.deltaTime;
            if(da + angleCounter > 90)
            {
                // Caps the last step so the total is exactly 90; at 400 degrees per second this
                // takes about 0.225 seconds.
                da = 90 - angleCounter;
            }
            angleCounter += da;
            stick.transform.RotateAround(pivot, Vector3.back, da);
            yield return null;
        }

        float targetColLeft = targetCol.transform.position.x - targetCol.width / 2;
        float targetColRight = targetCol.transform.position.x + targetCol.width / 2;
        // Lying flat, the stick's tip x equals pivot x plus the stick's length.
        Vector3 stickTop = stick.transform.position + Vector3.right * stick.transform.localScale.y / 2;
        bool isSuccess = (stickTop.x >= targetColLeft) && (stickTop.x <= targetColRight);
        // A tip within 0.1 of the column center earns the 2 point bonus.
        bool isCenter = Mathf.Abs(stickTop.x - (targetCol.transform.position.x)) < StickWidth;
        Vector3 fromPos = hero.transform.position;
        Vector3 toPos = isSuccess ? GetHeroPosWithTargetCol() : new Vector3(stickTop.x, fromPos.y, fromPos.z);
        // Distance over speed 15; a 4.5 unit walk takes 0.3 seconds.
        float moveDuration = Vector3.Distance(toPos, hero.transform.position) / HeroMoveSpeed;
        if (isSuccess)
        {
            // Must follow the GetHeroPosWithTargetCol call above, since it replaces targetCol.
            AddTargetCol();
        }
        else
        {
            Camera.main.GetComponent<CameraFollow>().DontFollow();
        }
        float t = 0;
        while(t < moveDuration)
        {
            t += Time.deltaTime;
            // Lerp clamps t above 1, so the hero ends exactly on toPos; a zero duration skips the
            // loop.
            hero.transform.position = Vector3.Lerp(fromPos, toPos, t / moveDuration);
            yield return null;
        }

        // After a miss this flag is also true, but the GameOver state still blocks new presses.
        isHeroIdle = true;

        if (isSuccess)
        {
            int s = isCenter ? 2 : 1;
            SetScore(scoreValue + s);
        }
        else
        {
            hero.GetComponent<Rigidbody2D>().isKinematic = false;
            hero.GetComponent<Rigidbody2D>().AddTorque(-2f, ForceMode2D.Impulse);
            //这里要特殊处理下棍子，棍子延着棒子脱离方向转，转一个值较小的角度
            if (stickTop.x < targetColLeft)
            {
                // Only a stick that fell short turns another 90 degrees about the same pivot,
                // hanging down the column side.
                StartCoroutine(CoroutineRotateStickOnHeroDie(pivot));
            }
            GameOver();
        }
    }

    IEnumerator CoroutineRotateStickOnHeroDie(Vector3 pivot)
    {
        float angleCounter = 0;

        while (angleCounter < 90)
        {
            float da = StickRotateSpeed * Time.deltaTime;
            if (da + angleCounter > 90)
            {
                da = 90 - angleCounter;
            }
            angleCounter += da;
            stick.transform.RotateAround(pivot, Vector3.back, da);
            yield return null;
        }
    }
        
    void GameOver()
    {
        // Set first so presses made during the hero's fall are ignored.
        state = State.GameOver;

        ActionUtil.RunAction(this
            , 1f
            , delegate()
            {
                GameCtrl.Instance.ToGameOver(scoreValue);
            }
        );
    }

	public void OnTouchBtn_Retry()
	{
        // Reloading the scene lets Start rebuild every field and column.
        SceneManager.LoadScene("Stick");
	}

	void OnPlayerActingBegin()
	{
        // Recorded before the state check, so a running StartStick sees the hold.
        isPlayerActing = true;

        if (state != State.Prepare && state != State.Battling)
        {
            return;
        }

        if(state == State.Prepare)
        {
            state = State.Battling;
        }

        if (isHeroIdle)
        {
            StartCoroutine(StartStick());
        }
	}

    void OnPlayerActingEnd()
    {
        isPlayerActing = false;
    }

    void SetScore(int value)
    {
        scoreValue = value;
        // Keeps the stored score and its label in step.
        scoreText.text = value.ToString();
	}

	/// <summary>
	/// Event arguments are ignored; a loud event counts as a press.
	/// </summary>
	void OnEvent_PlayerLoudBegin(object sender,object arg)
	{
		OnPlayerActingBegin();
	}

	void OnEvent_PlayerLoudEnd(object sender,object arg)
	{
		OnPlayerActingEnd();
	}
}
