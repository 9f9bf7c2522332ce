/*
 * Picks one of ten fixed names uniformly, since the integer Random.Range excludes its upper bound.
 */
using UnityEngine;

public class Library
{
	string[] NAMES = { "Anne", "Barbossa", "Chen", "Drake", "Ezra", "Flint", "Grace", "Kidd", "Li", "Morgan" };
	
	internal string GenerateRandomName()
	{
		return NAMES[Random.Range(0, NAMES.Length)];
	}
}
