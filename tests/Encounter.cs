/*
 * Builds the test scene for one encounter and reads back the visitors. Create seeds Random, builds
 * the scene, selects encounter 0 and creates its ship, then returns the parent of the first tile.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scene with an encounter, as the game starts it.
static class Encounter
{
	internal static Transform Create(string crew_name, int dificulty, int relation = 0, int seed = 1)
	{
		// Seeding first makes each roll in the scene and ship build repeat for a given seed.
		Random.seed = seed;
		ExampleScene.Build(crew_name, dificulty, relation);
		ShipLibrary.instance.SHIP_ENCOUNTER_ID = 0;
		ShipLibrary.instance.CreateShip(0);
		return ShipLibrary.instance.ITEMS[0].transform.parent;
	}

	internal static List<PirateStats> Visitors()
	{
		BetterList<Pirate> crew = Engine.instance.OurShipDATA.Crew;
		return Enumerable.Range(0, crew.size).Select(ia => crew[ia].STATS).Where(s => s.VISITOR).ToList();
	}
}
