/*
 * Serializable configuration types for boss phases, edited through ReflectionGUIField attributes.
 * BossPhase holds what Boss.NextPhase applies on entry: music name, scroll target block, limbs to
 * spawn, effects, core patterns and movement sequence. It also holds the triggers Boss.Update
 * checks to leave the phase: a HealthThreshold fraction and a TimeLimit. BossPattern pairs a
 * Drifter prefab with an integer weight that defaults to 1. Boss and BossLimb enter each index
 * into a random bag that many times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BossLimbSpawn : IGuiItem, IListGuiItem
{
	[ReflectionGUIField] public BossLimb Limb;
	[ReflectionGUIField] public Vector2 RelativePosition;

	public ReflectionGUIAttributes.DrawElement GetDrawDelegate()
	{ 
		return (null);
	}

	public IListGuiItem Duplicate()
	{
		// The copy shares the same Limb prefab reference; only the entry is new.
		return new BossLimbSpawn { Limb = this.Limb, RelativePosition = this.RelativePosition };
	}
}

[Serializable]
public class BossMovementSequence : IGuiItem
{
    /// <summary>
    /// Boss.NextPhase uses this sequence only when both Movements and Loops are non-empty. It does
    /// not read CanFire.
    /// </summary>
    public List<Movement>   Movements;
    public List<int>        Loops;
    public List<bool>       CanFire;
	public BossMovementSequence()
	{
	    Movements = new List<Movement>();
	    Loops = new List<int>();
        CanFire = new List<bool>();
	}
}

[Serializable]
public class BossPattern
{
	[ReflectionGUIField] public Drifter Pattern;
    [ReflectionGUIField] public int ProbabilityWeight;

	public	BossPattern ()
	{
		this.Pattern = null;
        this.ProbabilityWeight = 1;
	}
}

[Serializable]
public class BossPhase
{
	[ReflectionGUIField] public string Name;
	[ReflectionGUIField] public string Music;
	[ReflectionGUIField] public ScrollingBlock TargetBlock;
	[ReflectionGUIField] public float TargetBlockHeightOffset;
	/// <summary>
	/// Compared with HpPool divided by the starting pool. The next phase starts when that fraction
	/// falls to or below this value.
	/// </summary>
	[ReflectionGUIField] public float HealthThreshold;
	/// <summary>
	/// A value of 0 or less means the phase never ends by time.
	/// </summary>
	[ReflectionGUIField] public float TimeLimit;

	[ReflectionGUIField] public int FadeIndex;
	[ReflectionGUIField] public float FadeDuration;
	[ReflectionGUIField] public bool CoreVulnerable;
	/// <summary>
	/// Multiplies every limb's FireCooldown while this phase is current.
	/// </summary>
	[ReflectionGUIField] public float LimbsCooldownMultiplier;
    [ReflectionGUIField] public float CoreFireCooldown;
	[ReflectionGUIField] public bool ResumeTimeLine;

	[ReflectionGUIField] public List<GameObject> Effects;
	[ReflectionGUIField] public List<BossPattern> CorePatterns;
	[ReflectionGUIField] public List<BossLimbSpawn> LimbSpawns;
	[ReflectionGUIField] public BossMovementSequence MovementSequence;

	/// <summary>
	/// Numeric fields keep their default of 0. A CoreFireCooldown of 0 fires a core pattern on
	/// every frame with positive music delta.
	/// </summary>
	public	BossPhase()
	{
		this.Name = "New Boss Phase";
		this.Music = string.Empty;
		this.LimbSpawns = new List<BossLimbSpawn>();
		this.CorePatterns = new List<BossPattern>();
		this.Effects = new List<GameObject>();
		this.MovementSequence = new BossMovementSequence();
	}
}
