using UnityEngine;

/// <summary>
/// The player's ship.
/// </summary>
public class ShipController : MonoBehaviour
{
	public Shield Shield;
}
