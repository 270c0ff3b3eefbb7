using UnityEngine;

/// <summary>
/// Flappy mode: a press or loud sound makes the hero jump; the round ends when the hero dies.
/// </summary>
public class FlappyBattleCtrl : MonoBehaviour
{
    public static FlappyBattleCtrl Instance { get; private set; }

    public FlappyHeroCtrl hero;

    bool isGameOver;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        hero.Idle();
    }

    void OnEnable()
    {
        EventCtrl.Instance.AddListener(EventName.LoudBegin, OnEvent_PlayerLoudBegin);
    }

    void OnDisable()
    {
        EventCtrl.Instance.RemoveListener(EventName.LoudBegin, OnEvent_PlayerLoudBegin);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnPlayerActingBegin();
        }
    }

    void OnPlayerActingBegin()
    {
        if (!isGameOver)
        {
            hero.Jump();
        }
    }

    /// <summary>
    /// Only the first call ends the round; this mode keeps no score, so it reports 0.
    /// </summary>
    public void OnHeroDie()
    {
        if (isGameOver)
        {
            return;
        }
        isGameOver = true;

        ActionUtil.RunAction(this, 1f, delegate()
        {
            GameCtrl.Instance.ToGameOver(0);
        });
    }

    void OnEvent_PlayerLoudBegin(object sender, object arg)
    {
        OnPlayerActingBegin();
    }
}
