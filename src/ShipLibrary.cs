/*
 * Builds an enemy ship out of tiles for the current encounter and fills it with crew. CreateShip
 * first destroys the tiles kept in ITEMS, then reads the encounter from STATE.instance.SHIPS by
 * SHIP_ENCOUNTER_ID. It lays out hull layers that widen as they rise, adds columns, lamps and
 * loose pieces, rescans pathfinding, and spawns crew on positions it gathered during the layout.
 * Every tile goes through ProcessTile, which parents it to the ship, sets its layer and team, and
 * records it in ITEMS for the next rebuild. HasBlockTileOnSpot is the shared solidity test used
 * during placement, and FixedUpdate separately moves the island generator's height according to
 * ship_sink.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class ShipLibrary : MonoBehaviour
{	
	/// <summary>
	/// Set in Start; CreateShip reads its encounter through this field, so it must not run before
	/// Start.
	/// </summary>
	public static ShipLibrary instance;
	 
	/// <summary>
	/// Filled by ProcessTile; CreateShip destroys and clears these at the start of the next build.
	/// </summary>
	public List<ShipItemData> ITEMS = new List<ShipItemData>();
	public List<ShipLibraryItem> ShipPrefabs = new List<ShipLibraryItem>();
	/// <summary>
	/// Index into STATE.instance.SHIPS; -1 makes CreateShip return right after clearing the old
	/// tiles.
	/// </summary>
	internal int SHIP_ENCOUNTER_ID = -1,
		temp_ship_encounter_id = -1;
	internal string last_ship_name = string.Empty;
	internal bool ship_sink = false;
	
	void Start()
	{ 
		instance = this;
	}
	
	void FixedUpdate()
	{
		// While sinking, y moves 0.05% of the remaining gap toward -24 each fixed step, so from
		// -4.0007 the first step is about -0.01; otherwise y is pinned at -4.0007 every step,
		// which also snaps it back once ship_sink is cleared.
		if(ship_sink)
			IslandGenerator.instance.gameObject.transform.localPosition=new 
				Vector3(IslandGenerator.instance.gameObject.transform.localPosition.x,
					Mathf.Lerp(IslandGenerator.instance.gameObject.transform.localPosition.y,-24,0.0005f)
				,IslandGenerator.instance.gameObject.transform.localPosition.z);
		else
			IslandGenerator.instance.gameObject.transform.localPosition=new Vector3(IslandGenerator.instance.gameObject.transform.localPosition.x,-4.0007f
				,IslandGenerator.instance.gameObject.transform.localPosition.z);
	} 
    
    internal void CreateShip(int special_index)
	{ 
	    // This runs before the early return, so the mask is added even when no encounter is set.
	    Simulation.instance.SunLight.ShadowLayer+=Engine.instance.villagelayermask;
	    
	    
		// Old tiles are removed before the encounter check, so a call with SHIP_ENCOUNTER_ID -1
		// only clears the previous ship.
		for(int ia=0;ia<ITEMS.Count;ia++)
		{
			if(ITEMS[ia]!=null && ITEMS[ia].gameObject!=null)
				Destroy(ITEMS[ia].gameObject);
		}
		ITEMS.Clear();
		
		if(instance.SHIP_ENCOUNTER_ID==-1) return;
		
		int dif=STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].dificulty;
		// A dificulty of 1000 or more marks a special ship: special is then non-negative and dif
		// becomes 5 + special, so 1003 gives special 3 and dif 8.
		int special = STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].dificulty - 1000;
		if (dif > 20)
		{
			dif = 5 + special;
		}
		// The integer Random.Range excludes its upper bound, so crew_count is dif or 2*dif; the
		// early single-crew case and special ships override it.
		int crew_count=dif*Random.Range(1,3); 
		if(dif==1 && Simulation.instance.day <= 2 && Engine.instance.OurShipDATA.SIM_LOGIC.GetCrewSize() == 1)
		{
			crew_count = 1;
		}
		if (special >= 0)
		{
			crew_count = dif * 1;
		}
		
		
		List<Vector3> POSITION=new List<Vector3>();
		List<Vector3> TOP_POSITION=new List<Vector3>();
		List<int> decoration_tiles=new List<int>();
		
		decoration_tiles.Add(19); 
		decoration_tiles.Add(20);
		decoration_tiles.Add(21);
		 
		// With dif below 4, Width is 4*dif (dif 2 gives 8) and dif 2 or 3 drop one layer; a name
		// with the order marker adds three columns and also drops a layer.
		int Width = 1;
		int height = 0;
		if (dif < 4)
		{
			Width = 0 + dif * 4;
			if (dif > 1)
				height = -1;
		}
		
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团"))
		{
			Width += 3;
			height = -1;
		}
		
		// Chooses between the two neutral-ship variants: 0 adds decorations and melee crew, 1 adds
		// floating goods.
		int neutral_type = Random.Range(0, 2);
		
		Vector3 pos = new Vector3();
		GameObject NEWOB = null;
		
		GameObject newShip = Instantiate(ShipPrefabs[0].Prefab) as GameObject;
		
		newShip.transform.parent =IslandGenerator.instance.transform;
		newShip.transform.position = new Vector3(5,0,0);
		
		int type = Random.Range(0, 1);
		if (type == 0)
		{
			// The x column and layer of each hatch, in build order; later passes mostly compare
			// only against the last entry.
			List<int> cannon_proper_y = new List<int>();
			List<int> cannon_proper_z = new List<int>();
			// Keys of the form "x_layer" for spots already given a piece, so the loose-piece pass
			// does not stack on them.
			List<string> used_cannon_pos = new List<string>();
			int Cannon_Walls_Added = 0;
			
			// For example, dif 2 gives 1+2-1 = 2 layers, and dif 5 gives 6.
			int Layer_Amount = 1 + dif + height;
			//CABINS
			int last_port_x = -999;
			int hatch_x = 0;
			for (int ia = 0; ia < Layer_Amount; ia++)
			{
				// Layer ia spans x from -ia up to 2+dif+ia+Width, so each layer up gains one tile
				// per side; with dif 5, layer 0 spans 0..8 and layer 5 spans -5..13.
				int widthofwall = 2 + dif + ia + Width;
				int depthofwall = 0 - ia;				
				
				last_port_x = 999;
				//Gathering postion for cabins
				if (ia + 2 == Layer_Amount
					|| ia + 5 == Layer_Amount
					|| ia + 8 == Layer_Amount
					|| ia + 11 == Layer_Amount
					|| ia + 14 == Layer_Amount
					) 
				{
					hatch_x = Random.Range(depthofwall + ia, widthofwall - ia);
					cannon_proper_y.Add(hatch_x); 
					cannon_proper_z.Add(ia);
				}
				
				// Building from right to left means the left end's neighbour already exists when
				// ProcessTile checks it.
				for (int ij = widthofwall; ij >= depthofwall; ij--)
				{
					//Creating wall
					int Tile = 3;
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国"))
					{
						Tile = 69;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团"))
					{
						Tile = 78;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国"))
					{
						Tile = 80;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国"))
					{
						Tile = 82;
					}
					//Ceiling Tile
					if (ia + 1 == Layer_Amount)
					{
						Tile = 2;
						if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国"))
						{
							Tile = 70;
						}
						if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团"))
						{
							Tile = 79;
						}
												
						if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国"))
						{
							Tile = 81;
						}
						if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国"))
						{
							Tile = 83;
						}
					}
					else
					//Cannon Wall
					if (cannon_proper_y.Count > 0)
					{
						// These rows sit two layers under the first two hatch rows and one layer
						// under the rest; the hatch they compare against is the latest recorded
						// one, which comes from a lower layer.
						if (ia + 2 + 2 == Layer_Amount
						|| ia + 5 + 2 == Layer_Amount
						|| ia + 8 + 1 == Layer_Amount
						|| ia + 11 +1 == Layer_Amount
						|| ia + 14 + 1 == Layer_Amount
						)
						{
							// Values 1..4 give a 1-in-4 chance; a piece also needs more than 2
							// columns from that hatch and more than 1 from the previous piece in
							// the row, and the reset to 999 lets the first piece through.
							if (Random.Range(1, 5) == 3
								&& Mathf.Abs(cannon_proper_y[cannon_proper_y.Count - 1] - ij) > 2 
								&& Mathf.Abs(last_port_x-ij) > 1)
							{
								last_port_x = ij; 
								Tile = 47;  
								used_cannon_pos.Add(ij + "_" + ia);
								
							}
						}
					}
					if (ia + 2 == Layer_Amount
						|| ia + 5 == Layer_Amount
						|| ia + 8 == Layer_Amount
						|| ia + 11 == Layer_Amount
						|| ia + 14 == Layer_Amount
						)
					{
						// On hatch rows above layer 2, all but the three columns centred on
						// hatch_x become tile 1.
						if (ia - 2 > 0)
						{
							if (Mathf.Abs(hatch_x - ij) > 1)
							{
								Tile = 1;
							}
						}
					}
					// These edge rules are applied last, before the faction remaps that follow
					// swap ids 1 and 5 for faction ids.
					if (ij + 1 == widthofwall || ij - 1 == depthofwall)
					{
						Tile = 1;
					}
					else
					if (ij == depthofwall || ij == widthofwall)
					{
						Tile = 5;
					}
					else
					if (ia == 0)
					{
						Tile = 1;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国") && Tile == 1)
					{
						Tile = 68;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国") && Tile == 5)
					{
						Tile = 71;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团") && Tile == 1)
					{
						Tile = 72;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团") && Tile == 5)
					{
						Tile = 73;
					}

					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国") && Tile == 1)
					{
						Tile = 74;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国") && Tile == 5)
					{
						Tile = 75;
					}

					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国") && Tile == 1)
					{
						Tile = 76;
					}
					if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国") && Tile == 5)
					{
						Tile = 77;
					}

					// Layer 0 is at y -7.
					pos = new Vector3(ij, ia - 7, 2);
					NEWOB = Engine.instance.ConstructTile(pos, Tile, false, true);
					ProcessTile(NEWOB, newShip, Tile, pos);
										
					 
					
					// Only the listed ids add spawn points, and only from columns at least three
					// in from both ends.
					if(Tile==3 || Tile == 47 || Tile == 2 || Tile == 69 || Tile == 70 || Tile == 78 || Tile == 79 || Tile == 80 || Tile == 81 || Tile == 82 || Tile == 83 || Tile == 84)
					if (ij - 2 > depthofwall && ij + 2 < widthofwall)
					{
						// POSITION feeds crew, goods and lamps, and above layer 1 it skips columns
						// within two of the latest hatch; TOP_POSITION takes layers 0 to 3 and
						// feeds the round lights.
						if (ia < 2 || Mathf.Abs(cannon_proper_y[cannon_proper_y.Count-1] - ij) > 2)
						{
							POSITION.Add(pos);
						}
						if (ia < 4)
						{
							TOP_POSITION.Add(pos);
							if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("中立") && neutral_type == 0)
							{
								if (Random.Range(0, 2) == 1)
								{
									// pos moves only after it has been recorded, so the spawn
									// lists keep z 2 while the decoration sits at z 1.
									pos = pos+ new Vector3(0, 0, -1);
									NEWOB = Engine.instance.ConstructTile(pos, 20, false, true);
									ProcessTile(NEWOB, newShip, Tile, pos);
								}
							}
							else
                            if (Random.Range(0, 4) == 2)
							{
								pos = pos + new Vector3(0, 0, -1);
								NEWOB = Engine.instance.ConstructTile(pos, decoration_tiles[Random.Range(0, decoration_tiles.Count)], false, true);
								ProcessTile(NEWOB, newShip, Tile, pos);
							}
						}
					}					
				}
			}
			//CEILING CANNONS proper for new cabins walls
			if (dif > 3)
			{
				int closest_y = 999;
				
				int numallowed = Random.Range(2, 5);
				for (int ia = Layer_Amount - 1; ia < Layer_Amount; ia++)
				{
					int widthofwall = 2 + dif + ia + Width;
					int depthofwall = 0 - ia;
					//Create wall
					for (int jz = 0; jz < numallowed; jz++)
					{
						int hatches_near = 0;
						pos = new Vector3(Random.Range(depthofwall + 3, widthofwall - 3), ia - 7, 0);

						for (int jx = cannon_proper_y.Count- 1; jx < cannon_proper_y.Count; jx++)
						{
							if (Mathf.Abs(cannon_proper_y[jx] - pos.x) < 6)
							{
								hatches_near++;
							}
						}
						// A candidate is rejected within 5 columns of that hatch or within 4 of
						// the last column accepted, and the 999 start always lets the first one
						// through.
						if (Mathf.Abs(closest_y - pos.x) > 4 & hatches_near == 0)
						{
							closest_y = (int)pos.x;
							int Tile = 7;
							int column_height=Random.Range(8,11);
							// With a height of 8, steps 0 to 6 place tile 7 at z 0, and step 7
							// places 16 at z -1 followed by 10 at z 0.
							for (int gt = 0; gt < column_height; gt++)
							{
								if (gt + 1 == column_height)
								{
									Tile = 16;
									pos = new Vector3(closest_y, ia - 7+gt, -1);
									NEWOB = Engine.instance.ConstructTile(pos, Tile, false, true);
									ProcessTile(NEWOB, newShip, Tile, pos);
									Tile = 10;
								}
								pos = new Vector3(closest_y, ia - 7+gt, 0);
								NEWOB = Engine.instance.ConstructTile(pos, Tile, false, true);
								ProcessTile(NEWOB, newShip, Tile, pos);	
							}
						
						}
					}
				}
			}
			//CEILING CANNONS proper for new cabins walls2
			if (dif > 3)
			{
				int closest_y = 999;
				
				// Random.Range(2, 3) returns 2, so dif 5 gives 7 attempts, spaced more than one
				// column apart and at least two from the latest hatch.
				int numallowed = Random.Range(2, 3)+ dif;
				Cannon_Walls_Added = numallowed;
				for (int ia = Layer_Amount - 1; ia < Layer_Amount; ia++)
				{
					int widthofwall = 2 + dif + ia + Width;
					int depthofwall = 0 - ia;
					//Create wall
					for (int jz = 0; jz < numallowed; jz++)
					{
						int hatches_near = 0;
						pos = new Vector3(Random.Range(depthofwall + 2, widthofwall - 2), ia - 7, 0);

						for (int jx = cannon_proper_y.Count- 1; jx < cannon_proper_y.Count; jx++)
						{
							if (Mathf.Abs(cannon_proper_y[jx] - pos.x) < 2)
							{
								hatches_near++;
							}
						}
						if (Mathf.Abs(closest_y - pos.x) > 1 & hatches_near == 0)
						{
							closest_y = (int)pos.x;
							int Til = 46;
							int column_height = 1;
							for (int gt = 0; gt < column_height; gt++)
							{
								pos = new Vector3(closest_y, ia - 7 + gt, -1);
								NEWOB = Engine.instance.ConstructTile(pos, Til, false, true);
								ProcessTile(NEWOB, newShip, Til, pos);
								TOP_POSITION.Remove(pos);
								POSITION.Remove(pos);
							}

						}
					}
				}				
				if(Cannon_Walls_Added>0)
				{
					int lampTile=15;
					int lamp_count=Random.Range(2,7);
					// Each lamp takes up to 10 random POSITION picks; the first with a solid tile
					// below is removed from both lists, so no crew is later spawned there, and
					// tries = -10 ends the loop; a lamp with no hit is skipped.
					for (int ee = 0; ee < lamp_count; ee++)
					{
						int tries=10;
						while(tries>0)
						{tries--;
						
							pos=POSITION[Random.Range(0,POSITION.Count)]; 
							if(HasBlockTileOnSpot(newShip,pos+new Vector3(0,-1,0)))
							{ 
								TOP_POSITION.Remove(pos);
								POSITION.Remove(pos);
								tries=-10;
								
								pos=new Vector3(pos.x,pos.y,-2);
								NEWOB = Engine.instance.ConstructTile(pos, lampTile, false, true);
								ProcessTile(NEWOB, newShip, lampTile, pos);
							}
						}
					} 
				}
			}
            
						        
            //Loose cannons
			int last_cannon_x = 999;
			// Needs more than 4 layers; x runs from depthofwall up to widthofwall-1.
			if (Layer_Amount > 4)
				for (int df = 0; df < cannon_proper_y.Count; df++)
				{
					for (int ia = 0; ia < Layer_Amount; ia++)
					{
						//Create wall
						last_cannon_x = 999;
						int widthofwall = 2 + dif + ia + Width;
						int depthofwall = 0 - ia;
						for (int ij = depthofwall; ij < widthofwall; ij++)
						{
							
							// Free, non-solid spots within 3 layers and 1 column of a hatch take
							// tile 4, forming a strip three columns wide.
							if (Mathf.Abs(cannon_proper_z[df] - ia) < 4 
								&& Mathf.Abs(cannon_proper_y[df] - ij) <= 1
								&& !used_cannon_pos.Contains(ij + "_" + ia)
								)
							{
								pos= new Vector3(ij, ia -7  - 0, -0);
								if(!HasBlockTileOnSpot(newShip,pos))
								{
									used_cannon_pos.Add(ij + "_" + ia);
									int Ti = 4;
									NEWOB = Engine.instance.ConstructTile(pos, Ti, false, true);
									ProcessTile(NEWOB, newShip, Ti, pos);
								}
							}
							else
							if (cannon_proper_z[df] - 1 == ia
								&& Mathf.Abs(cannon_proper_y[df] - ij) > 1
								&& ia > 0
								&& Mathf.Abs(last_cannon_x - ij) > 3
								&& Mathf.Abs(cannon_proper_y[df] - ij) > 1
								&& !used_cannon_pos.Contains(ij + "_" + ia)
								)
							{
								pos= new Vector3(ij, ia - 7 - 0, -0);
								if(!HasBlockTileOnSpot(newShip,pos))
								{
								used_cannon_pos.Add(ij + "_" + ia);
								last_cannon_x = ij;
								int Tile = 6;
								NEWOB = Engine.instance.ConstructTile(pos, Tile, false, true);
								ProcessTile(NEWOB, newShip, Tile, pos);}
							}
						}
					}
				}
		}
		else
		{					
			for (int ij = 0; ij < dif*2; ij++)
			{
				int widthofwall = dif * 4;
				for (int ia = widthofwall; ia >=0 ; ia--)
				{
					int tyui=1;
					if(ia==0||ia==widthofwall) tyui=5;
					pos = new Vector3(ia, ij - 7, 0);
					NEWOB = Engine.instance.ConstructTile(pos, tyui, false, true);
					ProcessTile(NEWOB, newShip, tyui, pos);
				}
			} 
		}
				
		
		// Tween endpoints lie 0.2 and 0.4 below the current local position.
		newShip.GetComponent <TweenPosition> ().from=newShip.transform.localPosition+new Vector3(0,-0.2f,0);
		newShip.GetComponent <TweenPosition> ().to=newShip.transform.localPosition+new Vector3(0,-0.4f,0);
		newShip.GetComponent <TweenRotation> ().enabled=true;
		newShip.GetComponent <TweenPosition> ().enabled=true;
		
		
		
		// Rescans after every tile exists, so the graph includes the new hull before crew are
		// added.
		AstarPath.active.Scan();
		
		//POPULATE NOW
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国"))
		{
			crew_count += 1;
		}
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国"))
		{
			crew_count += 2;
		}
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国"))
		{
			crew_count += 1;
		}
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团"))
		{
			crew_count += 3;
		}
		// Each spawn sits 2 above a random POSITION, and z grows with the crew size, so a size of
		// 3 gives -1.997.
		for (int ia = 0; ia < crew_count; ia++)
		{
			Vector3 BOB = POSITION[Random.Range(0, POSITION.Count)];
			float crew_z = -2+Engine.instance.OurShipDATA.Crew.size/1000f;
			BOB = new Vector3(BOB.x, BOB.y + 2, crew_z);
			
			// The first matching marker wins; the third AddCrew argument is 1 when that relation
			// is at least 0 and 2 otherwise, and dif 3 gives levels 9-2..9+3, that is 7..12.
			if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("帝国"))
			{
				if (STATE.instance.Relation_Empire >= 0)
				{
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 16, 1, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
				else {
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 16, 2, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
			}
			else
			if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("王国"))
			{
				if (STATE.instance.Relation_Dynasty >= 0)
				{
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 22, 1, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
				else {
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 22, 2, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
			}
			else
			if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("共和国"))
			{
				if (STATE.instance.Relation_Republic >= 0)
				{
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 24, 1, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
				else {
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 24, 2, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
			}else
			if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("教团"))
			{
				if (STATE.instance.Relation_Order >= 0)
				{
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 23, 1, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
				else
				{
					Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 23, 2, BOB, true, dif * dif + Random.Range(-2,4));
					LASTNEWPIR.prefab.transform.parent = newShip.transform;
					LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
				}
			}
			else
			if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("中立"))
			{
				Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 0, 1, BOB, true, dif * dif + Random.Range(-2,4));
				LASTNEWPIR.prefab.transform.parent = newShip.transform;
				if (neutral_type == 0)
				{
					LASTNEWPIR.STATS.AddSkill("FISHING", 10);
					LASTNEWPIR.STATS.EQUIP1 = Engine.instance.Equips.GenerateWeapon(true, 0, 0, 16);
					Engine.instance.OurShipDATA.SwitchToMelee(LASTNEWPIR, true);
				}
			} else
			if (special >= 0)
			{
				Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 0, 2, BOB, true, 10+(2*special));
				LASTNEWPIR.prefab.transform.parent = newShip.transform;
				LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
			}
			else {
				Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 0, 2, BOB, true, dif * dif + Random.Range(-2,4));
				LASTNEWPIR.prefab.transform.parent = newShip.transform; 
				LASTNEWPIR.STATS.AddSkill("CANNON MASTERY", 1);
			}
		}
		last_ship_name = STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name ;
		
		if (neutral_type == 1 && STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("中立"))
		{
			// Integer division, so a crew of 5 adds 3 goods.
			for (int ia = 0; ia < 1 + crew_count / 2; ia++)
			{
				Vector3 BOB = POSITION[Random.Range(0, POSITION.Count)];
				float crew_z = -2 + Engine.instance.OurShipDATA.Crew.size / 1000f;
				BOB = new Vector3(BOB.x, BOB.y + 2, crew_z);
				
				Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew("Goods", 11, 2, BOB, true);
				LASTNEWPIR.STATS.GROUP = 13;
				LASTNEWPIR.SetGroup(13);
				LASTNEWPIR.prefab.rigidbody.useGravity = false;
				LASTNEWPIR.STATS.ANIMAL = 2;
			}
		}
		
		// One more member, of id 5, at level 20+10*special, so special 3 gives 50.
		if (special >= 0)
		{
			Vector3 BOB = POSITION[Random.Range(0, POSITION.Count)];
			float crew_z = -2+Engine.instance.OurShipDATA.Crew.size/1000f;
			BOB = new Vector3(BOB.x, BOB.y + 2, crew_z);
			Pirate LASTNEWPIR = Engine.instance.OurShipDATA.AddCrew(Engine.instance.LIBRARY.GenerateRandomName(), 5, 2, BOB, true,20+10*special);
			LASTNEWPIR.prefab.transform.parent = newShip.transform;
		}
		
		//Top Circ Lights
		int light_count = Random.Range(1, 3);
		if (dif <= 2)
		{
			light_count = Random.Range(0, 2);
		}
		if (STATE.instance.SHIPS[instance.SHIP_ENCOUNTER_ID].crew_name.Contains("中立"))
		{
			light_count = 0;
		}
		for (int ia = 0; ia < light_count; ia++)
		{
			Vector3 BOB = TOP_POSITION[Random.Range(0, TOP_POSITION.Count)];
			int tries = 20;
			// A light is placed only if a spot with a solid tile below is found while retries
			// remain.
			while (!HasBlockTileOnSpot(newShip,BOB + new Vector3(0, -1, 0)) && tries > 0)
			{
				BOB = TOP_POSITION[Random.Range(0, TOP_POSITION.Count)];
				tries--;
			}
			if (tries > 0)
			{
				BOB = new Vector3(BOB.x, BOB.y, -2);
				int light_index = Random.Range(0, IslandGenerator.instance.IslandTile[9].Prefab.Count);
                
				GameObject NEWOB2 = Instantiate(IslandGenerator.instance.IslandTile[9].Prefab[light_index]) as GameObject;
				// The light is parented here first, has its rotation reset, and is then moved
				// under the ship half a tile below the chosen spot.
				NEWOB2.transform.parent = transform;
				NEWOB2.transform.rotation = Quaternion.identity;
				NEWOB2.transform.localRotation = Quaternion.identity;
				NEWOB2.transform.eulerAngles = new Vector3(0, 0, 0);
				
				NEWOB2.transform.parent=newShip.transform;   
				NEWOB2.transform.position = BOB + new Vector3(0, -0.5f, 0);
				NEWOB2.layer=12;
				NEWOB2.tag = "chest";
			}
		}		
	}
	
	/// <summary>
	/// Parents a tile to the ship, sets layer 15 unless it is 10 (ladders get 12), and sets team 2;
	/// ids 5, 71, 73, 75 and 77 turn 180 degrees about Y when a solid tile is at x+1, which can
	/// only hold for the left end.
	/// </summary>
	void ProcessTile(GameObject TILE,GameObject ob,int sprite,Vector3 pos)
	{
		TILE.transform.parent = ob.transform;
		if(TILE.layer!=10)TILE.layer=15;
		if (Engine.instance.Tiles[sprite].LADDER)
		{
			TILE.layer = 12;
		}
		
		ShipItemData SID = TILE.GetComponent<ShipItemData>();
		SID.team=2;
		if (sprite == 5 || sprite==71 || sprite==73 || sprite==75 || sprite==77)
		{
			if (HasBlockTileOnSpot(ob, pos + new Vector3(1, 0, 0)))
			{
				TILE.transform.Rotate(new Vector3(0, 1, 0), 180, Space.Self);
			}
		}
		
		ITEMS.Add(SID);
	}
	
	/// <summary>
	/// Looks for a child named "x_y_z" for z from -5 to 4, and counts it only when it has
	/// AnimateTiledTexture and a non-trigger collider.
	/// </summary>
	internal bool HasBlockTileOnSpot(GameObject ob2,Vector3 newPosition)
    {
		for (int ff = -5; ff < 5; ff++)
		{
			Transform td = ob2.transform.Find(newPosition.x.ToString() + "_" + newPosition.y.ToString() + "_" + ff.ToString());
			if (td != null && td.GetComponent<AnimateTiledTexture>() != null)
			{
				//Check SOLID
				if (td.collider!=null && !td.collider.isTrigger)
				{
					return true;
				}
			}
		}
		return false;
    }
}
