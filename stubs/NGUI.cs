// Stand-in for NGUI, a Unity asset: its two tweens (data only, nothing animates) and its BetterList.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
}

public class TweenRotation : MonoBehaviour { }

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
}
