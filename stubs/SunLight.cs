// Stand-in for the sun's shadow renderer: only the layer it casts shadows on.
using UnityEngine;

public class SunLight : MonoBehaviour
{
	public int ShadowLayer;
}
