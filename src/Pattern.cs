/*
 * Declares shared data shapes: a per-world record of unlock state, zone and star arrays and a star
 * total, plus a family of indexed preference contracts. Each preference interface has an indexer
 * and an onchange event whose arguments are the indices followed by the new value. Its addOnChange
 * takes a parameterless callback instead. The last two interfaces are a small colour get/set
 * contract and an observer contract.
 */
using UnityEngine;
using System;

public struct WorldData {
	public bool unlocked;
	public int[] higherZone;
	public int[] stars;
    public int totalStars;
}

#region interfaces
public interface IPlayerPreferenceArray2DBool{
	event Action<int,int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index1,int index2] { get; set; }
}
public interface IPlayerPreferenceArray2DInt{
	event Action<int,int,int> onchange;
	void addOnChange(Action a);
	int this[int index1,int index2] { get; set; }
}
public interface IPlayerPreferenceArray3DInt{
	event Action<int,int,int,int> onchange;
	void addOnChange(Action a);
	int this[int index1,int index2,int index3] { get; set; }
}
public interface IPlayerPreferenceArray3DBool{
	event Action<int,int,int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index1,int index2,int index3] { get; set; }
}
public interface IPlayerPreferenceArrayInt{
	event Action<int,int> onchange;
	void addOnChange(Action a);
	int this[int index] { get; set; }
}
public interface IPlayerPreferenceArrayDateTime{
	event Action<int,DateTime> onchange;
	void addOnChange(Action a);
	DateTime this[int index] { get; set; }
}
public interface IPlayerPreferenceArrayBool{
	event Action<int,bool> onchange;
	void addOnChange(Action a);
	bool this[int index] { get; set; }
}
public interface IColoredElement{
	Color GetColor();
    void SetColor(Color p_color);
}
/// <summary>
/// This interface is separate from System.IObservable&lt;T&gt;. It offers Get plus add and remove
/// of plain callbacks, not Subscribe.
/// </summary>
public interface IObservable<T>{
	T Get();
	void addObserver(Action<T> act);
	void removeObserver(Action<T> act);
}
#endregion
