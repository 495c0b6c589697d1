using System;
using UnityEngine;

/// <summary>
/// One step of a drifter: Speed in units per beat, for Duration beats.
/// </summary>
[Serializable]
public class Movement
{
	public Vector2 Speed;
	public float Duration;
}
