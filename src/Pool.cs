using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of each base prefab under one child container per prefab, in the order of
/// _base_gameobjects, so a prefab's index is also its container's child index. The pool object has
/// no other children.
/// </summary>
public class Pool : MonoBehaviour
{
	public List<PooledGameobject> _base_gameobjects;

	private static Pool _instance;
	public static Pool Instance { get { return _instance; } }

	private void Awake()
	{
		_instance = this;
		for (int index = 0; index < _base_gameobjects.Count; ++index)
		{
			GameObject container = new GameObject(_base_gameobjects[index].name);
			container.transform.parent = this.transform;
		}
	}

	/// <summary>
	/// Reuses an inactive copy from the prefab's container, or makes a new one there, and activates
	/// it.
	/// </summary>
	public PooledGameobject GetInstance(PooledGameobject p_prefab)
	{
		Transform container = this.transform.GetChild(_base_gameobjects.IndexOf(p_prefab));
		PooledGameobject instance = null;
		for (int index = 0; index < container.childCount; ++index)
		{
			if (!container.GetChild(index).gameObject.activeSelf)
			{
				instance = container.GetChild(index).GetComponent<PooledGameobject>();
				break;
			}
		}
		if (instance == null)
		{
			instance = Instantiate(p_prefab);
			instance.transform.parent = container;
		}
		instance.gameObject.SetActive(true);
		return instance;
	}

	public PooledGameobject GetInstance(string p_name)
	{
		for (int index = 0; index < _base_gameobjects.Count; ++index)
		{
			if (_base_gameobjects[index].name == p_name)
			{
				return this.GetInstance(_base_gameobjects[index]);
			}
		}
		return null;
	}
}
