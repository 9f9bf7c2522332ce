// Plays what the game and the engine would: a sea encounter, its ship, crew, sinking and a web.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		// int.Parse throws FormatException on a non-numeric difficulty or relation; missing
		// arguments default to 1 and 0.
		string crew_name = args.Length > 0 ? args[0] : null;
		int dificulty = args.Length > 1 ? int.Parse(args[1]) : 1;
		int relation = args.Length > 2 ? int.Parse(args[2]) : 0;
		ExampleScene.Build(crew_name, dificulty, relation);

		// Without a crew name the id keeps whatever value ShipLibrary gave it; if CreateShip then
		// builds no tile, the run stops.
		if (crew_name != null)
			ShipLibrary.instance.SHIP_ENCOUNTER_ID = 0;
		ShipLibrary.instance.CreateShip(0);
		if (ShipLibrary.instance.ITEMS.Count == 0)
		{
			Console.WriteLine("No encounter (SHIP_ENCOUNTER_ID -1): no ship was built.");
			return;
		}
		// The ship root is taken as the parent of the first built tile.
		Transform ship = ShipLibrary.instance.ITEMS[0].transform.parent;
		Console.WriteLine($"Encounter: {ShipLibrary.instance.last_ship_name}, dificulty {dificulty}, relation {relation}");
		PrintShip(ship);
		PrintCrew();
		Sink();
		Web(ship);
	}

	static void PrintShip(Transform ship)
	{
		List<ShipItemData> items = ShipLibrary.instance.ITEMS;
		// Hull tiles sit at z 2; ToDictionary throws ArgumentException if two of them share an x
		// and y.
		Dictionary<(float, float), ShipItemData> hull = items.Where(sid => sid.transform.position.z == 2)
			.ToDictionary(sid => (sid.transform.position.x, sid.transform.position.y));
		// Min and Max throw InvalidOperationException when no tile lies at z 2.
		float left = hull.Keys.Min(k => k.Item1), right = hull.Keys.Max(k => k.Item1);
		Console.WriteLine("Hull layer (z 2), top row first; ' marks a turned hull end:");
		foreach (float y in hull.Keys.Select(k => k.Item2).Distinct().OrderByDescending(y => y))
		{
			string row = "";
			// Columns step by whole units and each cell is four characters wide: a turned tile 70
			// prints " 70'", an empty cell "  . ".
			for (float x = left; x <= right; x++)
				row += hull.TryGetValue((x, y), out ShipItemData sid) ? $"{sid.TILE_INDEX,3}{(sid.transform.eulerAngles.y == 180 ? "'" : " ")}" : "  . ";
			Console.WriteLine($"  y {y,3}:{row}");
		}
		Console.WriteLine("In front of the hull:");
		foreach (ShipItemData sid in items.Where(sid => sid.transform.position.z != 2))
			Console.WriteLine($"  tile {sid.TILE_INDEX} at {Place(sid.transform.position)}");
		// Only direct children tagged chest are listed as lights.
		for (int ia = 0; ia < ship.childCount; ia++)
			if (ship.GetChild(ia).gameObject.tag == "chest")
				Console.WriteLine($"  light {ship.GetChild(ia).gameObject.name} at {Place(ship.GetChild(ia).position)}, layer {ship.GetChild(ia).gameObject.layer}");
		// Distinct lists each team and layer once, in first-seen order.
		Console.WriteLine($"{items.Count} tiles in ITEMS, teams {string.Join(",", items.Select(sid => sid.team).Distinct())}, layers {string.Join(",", items.Select(sid => sid.gameObject.layer).Distinct())}");
		TweenPosition tween = ship.GetComponent<TweenPosition>();
		Console.WriteLine($"Tweens enabled: {tween.enabled && ship.GetComponent<TweenRotation>().enabled}, from {Place(tween.from)} to {Place(tween.to)}; sun ShadowLayer {Simulation.instance.SunLight.ShadowLayer}");
	}

	static void PrintCrew()
	{
		Console.WriteLine("Crew of the encounter:");
		BetterList<Pirate> crew = Engine.instance.OurShipDATA.Crew;
		for (int ia = 0; ia < crew.size; ia++)
		{
			PirateStats s = crew[ia].STATS;
			// Visitors are the encounter's crew, so the Captain, added with visitor false, is
			// skipped.
			if (!s.VISITOR) continue;
			string skills = string.Join(", ", s.SKILLS.Select(kv => $"{kv.Key} {kv.Value}"));
			string weapon = s.EQUIP1 == null ? "none" : $"type {s.EQUIP1.TYPE}{(s.EQUIP1.MELEE ? " (melee)" : "")}";
			Console.WriteLine($"  {s.NAME,-9} type {s.TYPE,2} team {s.TEAM} level {s.LEVEL,3} group {s.GROUP,2} animal {s.ANIMAL} gravity {crew[ia].prefab.rigidbody.useGravity,-5} skills [{skills}] weapon {weapon} melee {s.MELEE}");
		}
	}

	static void Sink()
	{
		Transform encounter = IslandGenerator.instance.transform;
		// Three steps before ship_sink is set show the height without sinking.
		for (int ia = 0; ia < 3; ia++)
			ShipLibrary.instance.gameObject.SendMessage("FixedUpdate");
		Console.Write($"Encounter height: {encounter.localPosition.y} after 3 FixedUpdates; sinking:");
		ShipLibrary.instance.ship_sink = true;
		// 8000 steps, printing the height every 1000th, give eight readings.
		for (int ia = 1; ia <= 8000; ia++)
		{
			ShipLibrary.instance.gameObject.SendMessage("FixedUpdate");
			if (ia % 1000 == 0)
				Console.Write($" {encounter.localPosition.y:0.00}");
		}
		Console.WriteLine();
	}

	static void Web(Transform ship)
	{
		GameObject web = Engine.instance.ConstructTile(new Vector3(0, 0, -1), ExampleScene.WEB, true, true);
		// Setting parent keeps the web's world position.
		web.transform.parent = ship;
		Console.WriteLine($"Web (tile {ExampleScene.WEB}) built with grow: turned {web.transform.eulerAngles.z} about z, scale {web.transform.localScale.x:0.000}");
		Collider crewCollider = Engine.instance.OurShipDATA.Crew[0].prefab.GetComponent<Collider>();
		// The Collider is passed as the argument when the receiving method takes one.
		web.SendMessage("OnTriggerEnter", crewCollider);
		// web == null is true once the web is destroyed, and Find skips destroyed children.
		Console.WriteLine($"  after OnTriggerEnter: scale {web.transform.localScale.x:0.000}, destroyed (== null) {web == null}, ship.Find sees it {ship.Find(web.name) != null}");
		GameObject plain = ShipLibrary.instance.ITEMS[0].gameObject;
		// The position is saved first so that any move of the plain tile can be checked.
		Vector3 place = plain.transform.position;
		plain.SendMessage("OnTriggerEnter", crewCollider);
		Console.WriteLine($"A plain tile (tile {ShipLibrary.instance.ITEMS[0].TILE_INDEX}) sent the same: scale {plain.transform.localScale.x:0.000}, keeps its place {place.Equals(plain.transform.position)}, destroyed {plain == null}");
	}

	static string Place(Vector3 v) { return $"({v.x}, {v.y}, {v.z})"; }
}
