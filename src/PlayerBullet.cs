using UnityEngine;

/// <summary>
/// A friendly bullet's damage, and whether it is returned to the pool when it hits.
/// </summary>
public class PlayerBullet : MonoBehaviour
{
	public float Damage;
	public bool DestroyUponImpact;
}
