/*
 * Forces every listed camera to a fixed width-to-height aspect ratio of 0.6 in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenHelper : MonoBehaviour
{
	public List<Camera>	Cameras;

	public	ScreenHelper ()
	{}

	public	void	Awake ()
	{
		for (int i = 0; i < this.Cameras.Count; ++i)
		{
			this.Cameras[i].aspect = 0.6f;
		}
	}
}
