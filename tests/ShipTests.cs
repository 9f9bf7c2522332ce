/*
 * Checks the encounter ship that CreateShip builds after Encounter.Create: registration, then the
 * naming, team and layer of each tile, hull row rotations, tweens and light. It also checks the
 * tile set used for each crew name, clearing when the encounter id is -1, and HasBlockTileOnSpot
 * on solid, trigger and empty spots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests
{
	[Fact]
	public void CreateShipBuildsRegistersAndLightsTheEncounterShip()
	{
		Transform ship = Encounter.Create("帝国海军", 3);

		Assert.Equal("帝国海军", ShipLibrary.instance.last_ship_name);
		// 1 << 10 is the mask bit for layer 10, value 1024.
		Assert.Equal(1 << 10, Simulation.instance.SunLight.ShadowLayer);
		Assert.Same(IslandGenerator.instance.transform, ship.parent);
		foreach (ShipItemData sid in ShipLibrary.instance.ITEMS)
		{
			Vector3 pos = sid.transform.position;
			// The name must follow ConstructTile's x_y_z pattern so that Find on the ship locates
			// each tile.
			Assert.Equal(pos.x + "_" + pos.y + "_" + pos.z, sid.gameObject.name);
			Assert.Same(sid.transform, ship.Find(sid.gameObject.name));
			Assert.Equal(2, sid.team);
			Assert.Equal(15, sid.gameObject.layer);
		}
		// Each hull row: its left end turned, its right end not.
		var rows = ShipLibrary.instance.ITEMS.Where(sid => sid.TILE_INDEX == 77).GroupBy(sid => sid.transform.position.y).ToList();
		Assert.Equal(3, rows.Count);
		foreach (var row in rows)
		{
			Assert.Equal(180, row.OrderBy(sid => sid.transform.position.x).First().transform.eulerAngles.y);
			Assert.Equal(0, row.OrderBy(sid => sid.transform.position.x).Last().transform.eulerAngles.y);
		}
		TweenPosition tween = ship.GetComponent<TweenPosition>();
		Assert.True(tween.enabled && ship.GetComponent<TweenRotation>().enabled);
		Assert.Equal(-0.2f, tween.from.y, 4);
		Assert.Equal(-0.4f, tween.to.y, 4);
		Transform light = Enumerable.Range(0, ship.childCount).Select(ship.GetChild).First(child => child.gameObject.tag == "chest");
		Assert.Equal(12, light.gameObject.layer);
		Assert.Equal(-2, light.position.z);
	}

	[Theory]
	[InlineData("王国舰队", 68, 69, 70, 71)]
	[InlineData("教团", 72, 78, 79, 73)]
	[InlineData("帝国海军", 76, 80, 81, 77)]
	[InlineData("共和国", 74, 82, 83, 75)]
	[InlineData("中立渔船", 1, 3, 2, 5)]
	[InlineData("海盗", 1, 3, 2, 5)]
	public void HullIsBuiltInTheFactionsTileSet(string crew_name, int floor, int wall, int deck, int end)
	{
		Encounter.Create(crew_name, 5);

		// Only tiles at z = 2 count as hull. Subset lets tile 47 join the four set tiles but
		// nothing else, and Superset requires all four: pirates at difficulty 5 must show {1, 3,
		// 2, 5}, possibly with 47.
		int[] hull = ShipLibrary.instance.ITEMS.Where(sid => sid.transform.position.z == 2).Select(sid => sid.TILE_INDEX).Distinct().ToArray();
		Assert.Subset(new[] { floor, wall, deck, end, 47 }.ToHashSet(), hull.ToHashSet());
		Assert.Superset(new[] { floor, wall, deck, end }.ToHashSet(), hull.ToHashSet());
	}

	[Fact]
	public void CallWithNoEncounterClearsThePreviousShip()
	{
		Transform ship = Encounter.Create("海盗", 2);
		ShipItemData[] previous = ShipLibrary.instance.ITEMS.ToArray();

		// Encounter id -1 selects no encounter, so the call must destroy the earlier tiles and
		// leave ITEMS empty.
		ShipLibrary.instance.SHIP_ENCOUNTER_ID = -1;
		ShipLibrary.instance.CreateShip(0);

		Assert.Empty(ShipLibrary.instance.ITEMS);
		Assert.All(previous, sid => Assert.True(sid == null && sid.gameObject == null));
		Assert.Null(ship.Find(previous[0].gameObject.name));
	}

	[Fact]
	public void HasBlockTileOnSpotTellsASolidTileFromATrigger()
	{
		Transform ship = Encounter.Create("海盗", 3);

		Vector3 floor = ShipLibrary.instance.ITEMS.First(sid => sid.TILE_INDEX == 1).transform.position;
		Vector3 wall = ShipLibrary.instance.ITEMS.First(sid => sid.TILE_INDEX == 3).transform.position;
		// A floor tile must block, a wall tile must not, and a spot far from the ship finds
		// nothing.
		Assert.True(ShipLibrary.instance.HasBlockTileOnSpot(ship.gameObject, floor));
		Assert.False(ShipLibrary.instance.HasBlockTileOnSpot(ship.gameObject, wall));
		Assert.False(ShipLibrary.instance.HasBlockTileOnSpot(ship.gameObject, new Vector3(-50, -50, 2)));
	}
}
