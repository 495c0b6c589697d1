using UnityEngine;

/// <summary>
/// The selected ship's settings; powerMultiply scales the damage the player deals to bosses.
/// </summary>
public class ShipSelector : MonoBehaviour
{
	public float powerMultiply = 1f;

	private static ShipSelector _instance;
	public static ShipSelector Instance { get { return _instance; } }

	private void Awake()
	{
		_instance = this;
	}
}
