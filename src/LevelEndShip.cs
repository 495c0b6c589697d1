using System.Collections;
using UnityEngine;

/// <summary>
/// On the "Level_End_Ship_Going" prefab: after delay seconds (scaled time) it shows the good job
/// screen, unless the game has already ended, and goes back to the pool.
/// </summary>
public class LevelEndShip : MonoBehaviour
{
	public float delay;

	private void OnEnable()
	{
		this.StartCoroutine(this.endLevel());
	}

	private IEnumerator endLevel()
	{
		yield return new WaitForSeconds(this.delay);
		if (!Director.Instance.isGameEnded)
		{
			GoodJobUI.Instance.showGoodJob();
		}
		this.GetComponent<PooledGameobject>().Dispose();
	}
}
