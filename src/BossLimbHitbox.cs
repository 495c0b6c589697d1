/*
 * Forwards trigger hits from player bullets on a limb to BossLimb.RegisterHit, then passes the
 * damage the limb reports to Boss.RegisterLimbHit. Hits count only while the current phase has
 * CoreVulnerable set. BossLimb.Init calls Init here, which must happen before any hit so that
 * _boss is set.
 */
using UnityEngine;

public class BossLimbHitbox : MonoBehaviour
{

	private Boss 	_boss;
	private BossLimb _limb;

	public BossLimbHitbox ()
	{}

	private void	Awake ()
	{
		_limb = this.GetComponent<BossLimb>();
	}

	public	void	Init()
	{
		// Copies the boss that BossLimb.Init assigned just before calling this.
		_boss = _limb.Boss;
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
				Debug.Log("Friendly bullet " + p_collider.name + " does not have component PlayerBullet");
			}
		}
	}

	public	void	RegisterHit(float p_damage)
	{
		if (!_boss.CurrentPhase.CoreVulnerable)
		{
			return ;
		}

		// Uses the limb's returned amount, so the boss pool loses no more than the limb had left.
		float damage = _limb.RegisterHit(p_damage);
		_boss.RegisterLimbHit(damage);
	}
}
