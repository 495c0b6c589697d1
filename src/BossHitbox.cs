/*
 * Routes trigger hits from player bullets on the boss core to Boss.RegisterCoreHit, disposing the
 * bullet if it is flagged to break on impact. It needs a Boss on the same GameObject, fetched in
 * Awake. Boss enables the collider only in phases where the core is vulnerable.
 */
using UnityEngine;

public class BossHitbox : MonoBehaviour
{

	private Boss _boss;

	public BossHitbox ()
	{}

	private void	Awake ()
	{
		_boss = this.GetComponent<Boss>();
	}

	private void	OnTriggerEnter2D (Collider2D p_collider)
	{
		if (p_collider.CompareTag("FriendlyBullet"))
		{
			PlayerBullet bullet = p_collider.GetComponent<PlayerBullet>();
			if (bullet != null)
			{
				this.RegisterHit(bullet.Damage);
				if (bullet.DestroyUponImpact)
				{
					p_collider.gameObject.GetComponent<PooledGameobject>().Dispose();
				}
			}
			else
			{
				// An object tagged as a friendly bullet but without a PlayerBullet is only logged;
				// it does no damage and is left in place.
				Debug.Log("Friendly bullet " + p_collider.name + " does not have component PlayerBullet");
			}
		}
	}

	public	void	RegisterHit(float p_damage)
	{
		this._boss.RegisterCoreHit(p_damage);
	}
}
