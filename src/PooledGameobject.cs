using UnityEngine;

/// <summary>
/// An object made by the Pool. It stays in its pool container for life, so disposing only
/// deactivates it until the pool hands it out again.
/// </summary>
public class PooledGameobject : MonoBehaviour
{
	public void Dispose()
	{
		this.gameObject.SetActive(false);
	}
}
