/*
 * Holds a list of prefab variants for each island tile slot, reached through a static instance
 * assigned in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class IslandTileItem
{
	public List<GameObject> Prefab = new List<GameObject>();
}

public class IslandGenerator : MonoBehaviour
{
	public static IslandGenerator instance;
	
	public List<IslandTileItem> IslandTile = new List<IslandTileItem>();
	
	void Start()
	{
		instance = this;
	}
}
