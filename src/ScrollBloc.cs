/*
 * Per-planet scrolling settings: block name prefix, block count, speed and camera position.
 */
using UnityEngine;

[System.Serializable]
public class ScrollBloc
{
	public string name;

	public int count;

	public float speed;

	public Vector3 position = new Vector3(0f, 0f, -400f);
}
