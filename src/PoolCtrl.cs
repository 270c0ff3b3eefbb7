using System;
using UnityEngine;

/// <summary>
/// Unity stores enum fields by value, so add new members only at the end.
/// </summary>
public enum EntityType
{
	Invalid,
	//这个游戏的厂房
	FlappyColumn,
	//棍子游戏的断崖
    StickColumn,
    //Stick
    Stick,
    StickColCenter,
    //经典模式的障碍物
    ClassicLand,
	ClassicSaw,
	ClassicSpike,
    TestPoint,
    ClassicBlock,
    ClassicBall,
}

[Serializable]
public struct PoolData
{
    [SerializeField]
    public EntityType entityType;
    [SerializeField]
    public GameObject prefObject;
    [SerializeField]
    public int initCount;
}
