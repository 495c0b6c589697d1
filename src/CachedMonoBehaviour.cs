using UnityEngine;

/// <summary>
/// Base of behaviours whose Awake subclasses extend (ScrollingBlock calls base.Awake).
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
	protected virtual void Awake()
	{
	}
}
