/*
 * Holds a ship's crew in insertion order and a SimLogic that reads that same list back. AddCrew
 * gives each pirate a named GameObject at the given position with a Rigidbody, and stores its
 * type, team, level and visitor flag.
 */
using UnityEngine;

public class ShipDATA
{
	internal BetterList<Pirate> Crew = new BetterList<Pirate>();
	internal SimLogic SIM_LOGIC;
	
	public ShipDATA()
	{
		SIM_LOGIC = new SimLogic(this);
	}
	
	internal Pirate AddCrew(string name, int type, int team, Vector3 pos, bool visitor, int level = 1)
	{
		Pirate NEWPIR = new Pirate();
		NEWPIR.prefab = new GameObject(name);
		NEWPIR.prefab.transform.position = pos;
		NEWPIR.prefab.AddComponent<Rigidbody>();
		NEWPIR.STATS.NAME = name;
		NEWPIR.STATS.TYPE = type;
		NEWPIR.STATS.TEAM = team;
		NEWPIR.STATS.LEVEL = level;
		NEWPIR.STATS.VISITOR = visitor;
		Crew.Add(NEWPIR);
		return NEWPIR;
	}
	
	internal void SwitchToMelee(Pirate pirate, bool melee)
	{
		pirate.STATS.MELEE = melee;
	}
}

public class SimLogic
{
	ShipDATA DATA;
	
	internal SimLogic(ShipDATA data)
	{
		DATA = data;
	}
	
	//Our own crew: the visitors aboard are not counted
	internal int GetCrewSize()
	{
		// Example: a Captain and two visitors give 1.
		int count = 0;
		for (int ia = 0; ia < DATA.Crew.size; ia++)
		{
			if (!DATA.Crew[ia].STATS.VISITOR)
				count++;
		}
		return count;
	}
}
