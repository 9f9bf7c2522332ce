/*
 * Per-piece data for ship tiles: it holds combat, supply and ownership values, grows a piece in
 * with a random spin and size, and shrinks and removes it, once only, when it touches a trigger
 * while its tile type has WEB set.
 */
using UnityEngine;
using System.Collections;

public class ShipItemData : MonoBehaviour
{
	internal float cooldown_cannonfire = 0.0f;
	 
	internal float SLEEP_RECOVER = 0;
	internal Vector3 ORIGINAL_POS;
	public float HP = 0,MAXHP;
	public float FOOD,FOODMAX,FOODSTOCK;
	internal int MAINTANANCED = 100;
	
	public int INUSEBY = -1;
	internal int CANNONS = 0, CANNONS_MAX = 0;
	
	
	internal int TILE_INDEX=-1;
	internal int team=-1;
	internal int SHACKLED=0; 
	internal Pirate shackledpirate;
	internal bool deleting=false;
	bool triggered=false; 
	
	/// <summary>
	/// Needs TILE_INDEX set to a valid index into Engine.instance.Tiles, since the default of -1 is
	/// used as it stands.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(triggered) return;
		if(Engine.instance.Tiles[TILE_INDEX].WEB)
		{ 
			triggered=true; 
			StartCoroutine (Fade());
		} 
	} 
	
	IEnumerator Fade()
	{
		deleting=true;
		for(int ia=0;ia<10;ia++)
		{ 
			yield return new WaitForSeconds(0.1f); 
			// Ten divisions by 1.5 leave about 1/58 of the starting scale before the object is
			// destroyed.
			gameObject.transform.localScale/=1.5f;
		}
		Destroy(gameObject);
	}
	
	
	internal IEnumerator CREATE()
	{
		gameObject.transform.eulerAngles+=new Vector3(0,0,Random.Range(0,360));
		
		Vector3 orig=gameObject.transform.localScale*Random.Range(0.8f,1.4f);
		
		gameObject.transform.localScale=new Vector3(0.01f,0.01f,0.01f);
		
		// Each step closes 20% of the gap, so about 11% is left after ten steps; the next
		// assignment then snaps to the target.
		for(int ib=0;ib<10;ib++)
		{
			yield return new WaitForSeconds(0.1f);
			gameObject.transform.localScale=Vector3.Lerp(gameObject.transform.localScale,orig,0.2f);
		}
		gameObject.transform.localScale=orig;
	}
}
