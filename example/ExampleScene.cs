// The engine's part: the scene Unity would load, built in code with blank placeholder prefabs.
using System.Collections.Generic;
using UnityEngine;

public static class ExampleScene
{
	// Tile numbers the ship code does not use.
	public const int LADDER = 8, WEB = 9;
	// Hull ends, floors and decks are solid; walls and fittings are triggers.
	static readonly int[] SOLID = { 1, 2, 5, 68, 70, 71, 72, 73, 74, 75, 76, 77, 79, 81, 83 };

	// crew_name null: no encounter in STATE.SHIPS.
	public static void Build(string crew_name, int dificulty, int relation)
	{
		// Every scripted object is kept here so Start is sent only after all of them exist, in
		// creation order.
		List<GameObject> scripts = new List<GameObject>();

		Engine engine = Script<Engine>("Engine", scripts);
		// Builds 85 blank prefabs, tiles 0 through 84, in ascending order.
		for (int tile = 0; tile <= 84; tile++)
		{
			GameObject prefab = new GameObject("Tile" + tile);
			prefab.AddComponent<ShipItemData>();
			prefab.AddComponent<AnimateTiledTexture>();
			// IndexOf gives -1 for a tile outside SOLID, which makes it a trigger: tile 3 is a
			// trigger, tile 5 is not.
			prefab.AddComponent<Collider>().isTrigger = System.Array.IndexOf(SOLID, tile) < 0;
			engine.Tiles.Add(new TileLibraryItem { Prefab = prefab, LADDER = tile == LADDER, WEB = tile == WEB });
		}
		// 1 << 10 is 1024, a mask holding layer 10 alone.
		engine.villagelayermask.value = 1 << 10;

		STATE state = Script<STATE>("STATE", scripts);
		if (crew_name != null)
			state.SHIPS.Add(new ShipEncounter { crew_name = crew_name, dificulty = dificulty });
		// The chained assignment gives all four factions the same relation.
		state.Relation_Empire = state.Relation_Dynasty = state.Relation_Republic = state.Relation_Order = relation;

		Simulation simulation = Script<Simulation>("Simulation", scripts);
		simulation.day = 1;
		simulation.SunLight = Script<SunLight>("Sun", scripts);

		IslandGenerator island = Script<IslandGenerator>("Encounter", scripts);
		// Ten entries are added so that index 9, which gets the two light prefabs, exists.
		for (int ia = 0; ia < 10; ia++)
			island.IslandTile.Add(new IslandTileItem());
		island.IslandTile[9].Prefab.Add(new GameObject("RoundLight"));
		island.IslandTile[9].Prefab.Add(new GameObject("Lantern"));

		GameObject ship = new GameObject("Ship");
		// Both tweens start disabled; Program reports whether they end up enabled.
		ship.AddComponent<TweenPosition>().enabled = false;
		ship.AddComponent<TweenRotation>().enabled = false;
		Script<ShipLibrary>("ShipLibrary", scripts).ShipPrefabs.Add(new ShipLibraryItem { Prefab = ship });

		Script<AstarPath>("Pathfinding", scripts);

		foreach (GameObject ob in scripts)
			ob.SendMessage("Start");

		// AddCrew gives a pirate only a Transform and a Rigidbody, so the Captain's Collider is
		// added here, after the Start calls have run.
		Engine.instance.OurShipDATA.AddCrew("Captain", 0, 1, new Vector3(0, 0, -2), false).prefab.AddComponent<Collider>();
	}

	static T Script<T>(string name, List<GameObject> scripts) where T : MonoBehaviour, new()
	{
		GameObject ob = new GameObject(name);
		scripts.Add(ob);
		return ob.AddComponent<T>();
	}
}
