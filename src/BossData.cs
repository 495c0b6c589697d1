/*
 * Serializable value record holding three integers, planet, zone and blocTarget, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public struct BossData {  
	public int planet;
	public int zone;
    public int blocTarget;
}
