using System;
using UnityEngine;

/// <summary>
/// One kind of pooled object: objectPoolSize copies, shown at a height between objectMin and
/// objectMax, picked in proportion to rouletteWeight.
/// </summary>
[Serializable]
public class SpawnType
{
	public GameObject objectPrefab;
	public int objectPoolSize;
	public float objectMin;
	public float objectMax;
	public float rouletteWeight;
}
