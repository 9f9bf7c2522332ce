/*
 * Holds a crew member's GameObject and stats; AddSkill accumulates per skill, an absent skill
 * counting from 0, so adding 3 twice gives 6.
 */
using UnityEngine;
using System.Collections.Generic;

public class PirateStats
{
	public string NAME;
	public int TYPE, TEAM, LEVEL, GROUP, ANIMAL;
	public bool VISITOR, MELEE;
	public Equip EQUIP1;
	public Dictionary<string, int> SKILLS = new Dictionary<string, int>();
	
	internal void AddSkill(string skill, int amount)
	{
		int current;
		SKILLS.TryGetValue(skill, out current);
		SKILLS[skill] = current + amount;
	}
}

public class Pirate
{
	internal GameObject prefab;
	internal PirateStats STATS = new PirateStats();
	
	internal void SetGroup(int group)
	{
		STATS.GROUP = group;
	}
}
