/*
 * String keys for the EventCtrl dispatcher, each equal to its own member name; StickBattleCtrl
 * listens for LoudBegin and LoudEnd and handles them exactly like a press and a release.
 */
using UnityEngine;

public static class EventName
{
    public const string PurchaseFinish = "PurchaseFinish";
    public const string PurchaseStart = "PurchaseStart";
    public const string VideoAdsRewarded = "VideoAdsRewarded";
    public const string ExternCoinChanged = "ExternCoinChanged";
    //鼓声事件开始
    public const string LoudBegin = "LoudBegin";
    //鼓声事件结束
    public const string LoudEnd = "LoudEnd";
    //实体离开摄像机距离
    public const string EntityRemoveOutCamera = "EntityRemoveOutCamera";
    //点击游戏中的Resume按钮
    public const string TouchResumeBtn = "TouchResumeBtn";
    //游戏结束事件
    public const string GameOver = "GameOver";
    //插页广告被隐藏
    public const string InterstitialAdHidden = "InterstitialAdHidden";
}
