/*
 * Replaces pattern names through a lookup built in Awake from inspector pairs of prefabs, keyed by
 * the old prefab's name. GetNewPattern returns the mapped new name, or the input unchanged when no
 * pair covers it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSwapper : MonoBehaviour
{
	private Dictionary<string, string> dictionarySwap;

	public LevelSwapper.Swap[] listSwap;

    private static LevelSwapper instance = null;
	public static LevelSwapper Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<LevelSwapper>();
            return instance;
        }
    }

	private void Awake()
	{
        this.dictionarySwap = new Dictionary<string, string>();
		for (int i = 0; i < this.listSwap.Length; i++)
		{
			string oldName = this.listSwap[i].oldPattern.name;
			string newName = this.listSwap[i].newPattern.name;
			// A repeated old name is logged as an error, and the first mapping is kept.
			if (this.dictionarySwap.ContainsKey(oldName))
			{
				Debug.LogError("PATTERN ALREADY ADDED" + oldName);
			}
			else
			{
                Debug.Log("ADD PATTERN");
                this.dictionarySwap.Add(oldName, newName);
			}
		}
	}

	public string GetNewPattern(string oldPattern)
	{
		if (this.dictionarySwap.ContainsKey(oldPattern))
		{
			return this.dictionarySwap[oldPattern];
		}
		return oldPattern;
	}

	[System.Serializable]
	public class Swap
	{
		public GameObject oldPattern;

		public GameObject newPattern;
	}
}
