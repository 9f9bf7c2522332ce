/*
 * Exposes the day count and sun light through a static instance set in Start.
 */
using UnityEngine;

public class Simulation : MonoBehaviour
{
	public static Simulation instance;
	
	public int day;
	public SunLight SunLight;
	
	void Start()
	{
		instance = this;
	}
}
