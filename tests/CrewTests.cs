/*
 * Checks the crews that encounter ships bring aboard our ship. Each test builds a scene through
 * Encounter.Create from a crew name, difficulty, relation and seed, then reads the visitors, the
 * crew flagged VISITOR, from our ship's crew list. The cases cover crew size, type, team, level
 * and skills per crew name and relation, the cargo variant of the neutral ship, difficulty 1002,
 * and how early encounters grow with our own crew count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrewTests
{
	[Fact]
	public void EncounterIsMannedAboardItsShip()
	{
		Transform ship = Encounter.Create("海盗", 3);

		var crew = Encounter.Visitors();
		Assert.Contains(crew.Count, new[] { 3, 6 });
		BetterList<Pirate> aboard = Engine.instance.OurShipDATA.Crew;
		// Slot 0 is the member the tile tests use as the captain, so only later slots must sit
		// under the encounter ship.
		for (int ia = 1; ia < aboard.size; ia++)
		{
			Assert.Same(ship, aboard[ia].prefab.transform.parent);
			Assert.NotNull(aboard[ia].prefab.rigidbody);
		}
		Assert.All(crew, s => Assert.Equal((0, 2, 1), (s.TYPE, s.TEAM, s.SKILLS["CANNON MASTERY"])));
		Assert.All(crew, s => Assert.InRange(s.LEVEL, 7, 12));
	}

	[Theory]
	[InlineData("帝国海军", 0, 16, 1, 1)]
	[InlineData("帝国海军", -1, 16, 2, 1)]
	[InlineData("王国舰队", 0, 22, 1, 2)]
	[InlineData("王国舰队", -1, 22, 2, 2)]
	[InlineData("共和国", 0, 24, 1, 1)]
	[InlineData("共和国", -1, 24, 2, 1)]
	[InlineData("教团", 0, 23, 1, 3)]
	[InlineData("教团", -1, 23, 2, 3)]
	public void FactionCrewTakesItsTypeBonusAndTeamByRelation(string crew_name, int relation, int type, int team, int bonus)
	{
		Encounter.Create(crew_name, 3, relation);

		var crew = Encounter.Visitors();
		// Each crew name adds its bonus to the two allowed base sizes: with difficulty 3 and bonus
		// 2, the crew must number 5 or 8.
		Assert.Contains(crew.Count, new[] { 3 + bonus, 6 + bonus });
		// Relation 0 must give team 1 and relation -1 team 2, with the type fixed per crew name.
		Assert.All(crew, s => Assert.Equal((type, team), (s.TYPE, s.TEAM)));
		// The crew stand between the walls as well as on the deck.
		BetterList<Pirate> aboard = Engine.instance.OurShipDATA.Crew;
		Assert.True(Enumerable.Range(1, aboard.size - 1).Select(ia => aboard[ia].prefab.transform.position.y).Distinct().Count() > 1);
	}

	[Fact]
	public void NeutralShipBringsFishermenOrGoods()
	{
		bool fishermen = false, goods = false;
		// Seeds 0 to 19 are tried until both variants have appeared; each seed fixes Random, so
		// the outcome is repeatable.
		for (int seed = 0; seed < 20 && !(fishermen && goods); seed++)
		{
			Encounter.Create("中立渔船", 2, -1, seed);
			var crew = Encounter.Visitors();
			var cargo = crew.Where(s => s.NAME == "Goods").ToList();
			Assert.All(crew.Except(cargo), s => Assert.Equal((0, 1), (s.TYPE, s.TEAM)));
			if (cargo.Count == 0)
			{
				fishermen = true;
				Assert.All(crew, s => Assert.True(s.SKILLS["FISHING"] == 10 && s.MELEE && s.EQUIP1.MELEE && s.EQUIP1.TYPE == 16));
			}
			else
			{
				goods = true;
				Assert.All(crew.Except(cargo), s => Assert.Empty(s.SKILLS));
				Assert.All(cargo, s => Assert.Equal((11, 2, 13, 2), (s.TYPE, s.TEAM, s.GROUP, s.ANIMAL)));
				BetterList<Pirate> aboard = Engine.instance.OurShipDATA.Crew;
				for (int ia = 0; ia < aboard.size; ia++)
					Assert.Equal(aboard[ia].STATS.NAME != "Goods", aboard[ia].prefab.rigidbody.useGravity);
			}
		}
		Assert.True(fishermen && goods);
	}

	[Fact]
	public void SpecialEncounterIsBuiltAtFivePlusSpecialWithALeader()
	{
		Encounter.Create("海盗", 1002);

		var crew = Encounter.Visitors();
		Assert.Equal(8, crew.Count);
		// Seven level-14 members plus one type-5 leader at level 40 make the eight.
		Assert.Equal(7, crew.Count(s => (s.TYPE, s.TEAM, s.LEVEL) == (0, 2, 14)));
		Assert.Single(crew, s => (s.TYPE, s.TEAM, s.LEVEL) == (5, 2, 40));
	}

	[Fact]
	public void EarlyGameBringsOneEnemyWhileOurCaptainIsAlone()
	{
		Encounter.Create("海盗", 1);
		Assert.Single(Encounter.Visitors());
		// The encounters' crews aboard are not ours: each next one still brings one enemy.
		for (int count = 2; count <= 10; count++)
		{
			// A repeated CreateShip without Create adds that encounter's crew again, so the
			// visitor count must rise by one per call.
			ShipLibrary.instance.CreateShip(0);
			Assert.Equal(count, Encounter.Visitors().Count);
		}

		bool more = false;
		for (int seed = 0; seed < 20 && !more; seed++)
		{
			Encounter.Create("海盗", 1, 0, seed);
			// With a second member of ours aboard, some seed must make the next encounter bring
			// two enemies instead of one.
			Engine.instance.OurShipDATA.AddCrew("Mate", 0, 1, new Vector3(), false);
			int before = Encounter.Visitors().Count;
			ShipLibrary.instance.CreateShip(0);
			more = Encounter.Visitors().Count - before == 2;
		}
		Assert.True(more);
	}
}
