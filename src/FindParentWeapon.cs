/*
 * Lets a limb take over from another. On Init it copies the Hp of the limb found under the pool
 * entry for parentNeedToFind, then deactivates that limb and sets its Hp to zero. If that limb is
 * missing, inactive or already at zero, this limb deactivates itself with zero Hp instead. Init is
 * hooked to the limb's onInit only while this component is enabled.
 */
using System;
using UnityEngine;

public class FindParentWeapon : MonoBehaviour
{
	public PooledGameobject	parentNeedToFind;
	BossLimb parentBossLimb;
	BossLimb thisBossLimb;

	void Init()
	{
		if (this.parentBossLimb == null
			|| (this.parentBossLimb != null && (this.parentBossLimb.gameObject.activeSelf == false || this.parentBossLimb.Hp <= 0)))
		{
			this.thisBossLimb.gameObject.SetActive(false);
			this.thisBossLimb.Hp = 0f;

			return ;
		}

		this.thisBossLimb.Hp = this.parentBossLimb.Hp;
		this.parentBossLimb.gameObject.SetActive(false);
		this.parentBossLimb.Hp = 0f;
	}

	void OnEnable()
	{
		// Uses the same lookup as CheckOthersWeapons: the pool child at the prefab's index in
		// _base_gameobjects.
		Transform parent = Pool.Instance.transform.GetChild(Pool.Instance._base_gameobjects.IndexOf(parentNeedToFind));
		this.parentBossLimb = parent.GetComponentInChildren<BossLimb>(true);
		this.thisBossLimb = this.GetComponent<BossLimb>();
		
		this.thisBossLimb.onInit += this.Init;
	}

	void OnDisable()
	{
		this.thisBossLimb.onInit -= this.Init;
	}
}
