/*
 * Keeps the tile prefab list and shared ship, library and equipment objects behind a static
 * instance set in Start. ConstructTile clones a prefab by index, places it, names it after its
 * coordinates and stores the index on its ShipItemData.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TileLibraryItem
{
	public GameObject Prefab;
	public bool WEB, LADDER;
}

public class Engine : MonoBehaviour
{
	public static Engine instance;
	
	public List<TileLibraryItem> Tiles = new List<TileLibraryItem>();
	public LayerMask villagelayermask;
	internal ShipDATA OurShipDATA = new ShipDATA();
	internal Library LIBRARY = new Library();
	internal EquipLibrary Equips = new EquipLibrary();
	
	void Start()
	{
		instance = this;
	}
	
	internal GameObject ConstructTile(Vector3 pos, int tile, bool grow, bool ship)
	{
		GameObject NEWOB = Instantiate(Tiles[tile].Prefab) as GameObject;
		NEWOB.transform.position = pos;
		// Position (1, 1, 0) gives the name "1_1_0"; parents find tiles by this name.
		NEWOB.name = pos.x.ToString() + "_" + pos.y.ToString() + "_" + pos.z.ToString();
		
		ShipItemData SID = NEWOB.GetComponent<ShipItemData>();
		SID.TILE_INDEX = tile;
		if (grow)
			SID.StartCoroutine(SID.CREATE());
		return NEWOB;
	}
}
