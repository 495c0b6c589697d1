using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bag holding `copies` copies of the values: each pick draws one at random without putting it
/// back, and the bag is refilled once empty.
/// </summary>
public class BallBagRandom
{
	private int[] _values;
	private int _copies;
	private List<int> _bag = new List<int>();

	public BallBagRandom(int[] p_values, int p_copies)
	{
		_values = p_values;
		_copies = p_copies;
	}

	public int PickValue()
	{
		if (_bag.Count == 0)
		{
			for (int copy = 0; copy < _copies; ++copy)
			{
				_bag.AddRange(_values);
			}
		}
		int index = Random.Range(0, _bag.Count);
		int value = _bag[index];
		_bag.RemoveAt(index);
		return value;
	}
}
