using UnityEngine;

/// <summary>
/// The player's side: its main ship, its weapons switch, and the clean-up of enemy ships and
/// bullets (active pooled objects tagged "Enemy" and "EnemyBullet").
/// </summary>
public class Squadron : MonoBehaviour
{
	public ShipController MainShipController;

	private static Squadron _instance;
	public static Squadron Instance { get { return _instance; } }

	public bool WeaponEnabled { get; private set; }

	private void Awake()
	{
		_instance = this;
		this.WeaponEnabled = true;
	}

	public void removeAllEnemiesShip()
	{
		this.disposeTagged("Enemy");
	}

	public void removeAllEnemiesBullets()
	{
		this.disposeTagged("EnemyBullet");
	}

	public void setWeaponEnabled(bool p_enabled)
	{
		this.WeaponEnabled = p_enabled;
	}

	private void disposeTagged(string p_tag)
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag(p_tag);
		for (int index = 0; index < objects.Length; ++index)
		{
			objects[index].GetComponent<PooledGameobject>().Dispose();
		}
	}
}
