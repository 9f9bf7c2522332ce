// Stand-in for the tile's texture animator, a renderer script: empty; its presence marks a GameObject as a tile.
using UnityEngine;

public class AnimateTiledTexture : MonoBehaviour { }
