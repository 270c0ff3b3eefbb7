/*
 * Creates each configured prefab's initCount copies, inactive, in Awake and hands them out by
 * EntityType. GetObject reuses the first inactive copy in that type's list, or creates and appends
 * one. ReleaseObject only deactivates, so the copy stays in its list. Awake must run before any
 * GetObject. pools.Add throws on a duplicate key, so each EntityType may appear only once in
 * poolDatas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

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

/// <summary>
/// Keeps inactive copies of each prefab; an inactive copy is free to be handed out again.
/// </summary>
public class PoolCtrl : MonoBehaviour
{
	public static PoolCtrl Instance { get; private set; }

	public PoolData[] poolDatas;

	private Dictionary<EntityType, List<GameObject>> pools;

	void Awake()
	{
		Instance = this;

		pools = new Dictionary<EntityType, List<GameObject>>();
		foreach (var data in poolDatas) {
			var list = new List<GameObject>();
			for (int i = 0; i < data.initCount; i++) {
				list.Add(NewObject(data.prefObject));
			}
			pools.Add(data.entityType, list);
		}
	}

	private GameObject NewObject(GameObject prefab)
	{
		var go = Instantiate(prefab);
		go.SetActive(false);
		return go;
	}

	public GameObject GetObject(EntityType entityType)
	{
		// The indexer throws KeyNotFoundException for a type that has no entry in poolDatas.
		var list = pools[entityType];
		var go = list.Find(o => !o.activeSelf);
		if (go == null) {
			// Grows the pool by one only when every copy is active; Array.Find takes the first
			// config for that type.
			go = NewObject(Array.Find(poolDatas, d => d.entityType == entityType).prefObject);
			list.Add(go);
		}
		go.SetActive(true);
		return go;
	}

	public void ReleaseObject(GameObject go)
	{
		go.SetActive(false);
	}
}
