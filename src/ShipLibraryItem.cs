/*
 * Holds one ship prefab; ShipLibrary.ShipPrefabs lists these entries.
 */
using UnityEngine;

[System.Serializable]
public class ShipLibraryItem
{
	public GameObject Prefab;
}
