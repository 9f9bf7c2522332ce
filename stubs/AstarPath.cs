// Stand-in for A* Pathfinding Project's AstarPath, a Unity asset: Scan() builds no graph here.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public AstarPath() { active = this; }

	public void Scan() { }
}
