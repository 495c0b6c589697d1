/*
 * Keeps a limb's BossLimb component disabled until every limb in a listed set of other pooled
 * weapons is gone. OnEnable copies baseOtherWeapons into otherWeapons and waits for the limb's
 * onInit. Init then subscribes Check to the boss's onLostPart and runs it once. Check enables the
 * limb only after CanFire has pruned every listed weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckOthersWeapons : MonoBehaviour
{

	public List<PooledGameobject>	baseOtherWeapons;
	public List<PooledGameobject> otherWeapons;
	BossLimb bossLimb;

	void Init()
	{
		this.bossLimb.Boss.onLostPart += this.Check;
		this.Check();

		// Unsubscribing means Init runs once per enable, even if the limb is initialised again.
		this.bossLimb.onInit -= this.Init;
	}
	void OnEnable()
	{
		this.bossLimb = this.GetComponent<BossLimb>();

		this.otherWeapons.Clear();
		for (int index = 0, size = baseOtherWeapons.Count; index < size; ++index)
		{
			this.otherWeapons.Add(baseOtherWeapons[index]);
		}
		this.bossLimb.onInit += this.Init;
	}


	void OnDisable()
	{
		if (this.bossLimb.Boss != null)
		{
			this.bossLimb.Boss.onLostPart -= this.Check;
		}
	}

	public	void	Check()
	{
		if (this.CanFire())
		{
			this.bossLimb.enabled = true;
		}
		else
		{
			this.bossLimb.enabled = false;
		}
	}

	private bool	CanFire()
	{
		// Iterating backwards keeps RemoveAt from skipping entries.
		for (int i = this.otherWeapons.Count - 1; i >= 0; --i)
		{
			// Finds the limb under the pool child at the prefab's index in _base_gameobjects,
			// searching inactive children too. A prefab absent from that list gives -1, and
			// GetChild throws.
			BossLimb otherLimb = Pool.Instance.transform.GetChild(Pool.Instance._base_gameobjects.IndexOf(this.otherWeapons[i])).GetComponentInChildren<BossLimb>(true);
			if (otherLimb != null && otherLimb.gameObject.activeSelf == false)
			{
				this.otherWeapons.RemoveAt(i);
			}
		}

		if (this.otherWeapons.Count == 0)
		{
			return true;
		}

		return false;
	}
}
