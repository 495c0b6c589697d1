using UnityEngine;

/// <summary>
/// The ship's shield object.
/// </summary>
public class Shield : MonoBehaviour
{
	public void deactivate()
	{
		this.gameObject.SetActive(false);
	}
}
