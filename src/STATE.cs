/*
 * Keeps the listed ship encounters and four faction relation values, reached through a static
 * instance assigned in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ShipEncounter
{
	public int dificulty;
	public string crew_name;
}

public class STATE : MonoBehaviour
{
	public static STATE instance;
	
	public List<ShipEncounter> SHIPS = new List<ShipEncounter>();
	public int Relation_Empire, Relation_Dynasty, Relation_Republic, Relation_Order;
	
	void Start()
	{
		instance = this;
	}
}
