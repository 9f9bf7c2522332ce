/*
 * Checks per-frame tile behaviour. FixedUpdate on ShipLibrary holds the encounter at a fixed
 * height and, once ship_sink is set, eases it down. A web tile shrinks and is destroyed when a
 * collider enters, while other tiles stay put. ConstructTile with grow changes scale and tilt.
 */
using UnityEngine;
using Xunit;

public class TileTests
{
	[Fact]
	public void EncounterIsHeldAtSeaLevelThenSinksTowardMinus24()
	{
		Encounter.Create("海盗", 2);
		Transform encounter = IslandGenerator.instance.transform;
		encounter.localPosition = new Vector3(3, 7, 1);

		ShipLibrary.instance.gameObject.SendMessage("FixedUpdate");
		Assert.Equal((3f, -4.0007f, 1f), (encounter.localPosition.x, encounter.localPosition.y, encounter.localPosition.z));

		ShipLibrary.instance.ship_sink = true;
		ShipLibrary.instance.gameObject.SendMessage("FixedUpdate");
		// Each sinking frame moves y by 0.0005 of the gap to -24: from -4.0007 the step is about
		// -0.0100, giving about -4.0107.
		Assert.Equal(-4.0007f + (-24 + 4.0007f) * 0.0005f, encounter.localPosition.y, 4);
		for (int ia = 0; ia < 20000; ia++)
			ShipLibrary.instance.gameObject.SendMessage("FixedUpdate");
		// After 20000 more frames the gap shrinks by 0.9995^20000, about e^-10, leaving y within
		// 0.001 of -24.
		Assert.InRange(encounter.localPosition.y, -24f, -23.99f);
		Assert.Equal((3f, 1f), (encounter.localPosition.x, encounter.localPosition.z));
	}

	[Fact]
	public void WebShrinksAwayWhenEnteredAndPlainTilesIgnoreIt()
	{
		Transform ship = Encounter.Create("海盗", 2);
		Collider captain = Engine.instance.OurShipDATA.Crew[0].prefab.GetComponent<Collider>();
		GameObject web = Engine.instance.ConstructTile(new Vector3(0, 0, -1), ExampleScene.WEB, false, true);
		web.transform.parent = ship;

		web.SendMessage("OnTriggerEnter", captain);

		Assert.True(web == null);
		Assert.Null(ship.Find("0_0_-1"));
		Assert.Equal(1 / System.Math.Pow(1.5, 10), web.transform.localScale.x, 4);

		GameObject plain = ShipLibrary.instance.ITEMS[0].gameObject;
		Vector3 place = plain.transform.position;
		// The first entry in ITEMS is an ordinary ship tile; entering it must leave its position
		// and unit scale unchanged.
		plain.SendMessage("OnTriggerEnter", captain);
		Assert.False(plain == null);
		Assert.Equal((place, 1f), (plain.transform.position, plain.transform.localScale.x));
	}

	[Fact]
	public void ConstructTileWithGrowPopsTheTileIn()
	{
		Encounter.Create("海盗", 2);
		// Scaling the prefab to 2 sets the grow target: the grown clone must lie between 1.6 and
		// 2.8 and be tilted on z, while the plain clone keeps scale 2 and no tilt.
		Engine.instance.Tiles[3].Prefab.transform.localScale = new Vector3(2, 2, 2);

		GameObject grown = Engine.instance.ConstructTile(new Vector3(1, 1, 0), 3, true, true);
		GameObject plain = Engine.instance.ConstructTile(new Vector3(2, 1, 0), 3, false, true);

		Assert.InRange(grown.transform.localScale.x, 1.6f, 2.8f);
		Assert.Equal(grown.transform.localScale.x, grown.transform.localScale.z);
		Assert.NotEqual(0, grown.transform.eulerAngles.z);
		Assert.Equal((2f, 0f), (plain.transform.localScale.x, plain.transform.eulerAngles.z));
	}
}
