/*
 * Drives one boss limb. Awake records the authored Hp and components. Boss.NextPhase then calls
 * Init to bind the owning boss, restore Hp, build a weighted pattern bag and raise onInit for
 * helpers such as CheckOthersWeapons and FindParentWeapon. Update fires a pooled pattern whenever
 * FireCooldown, scaled by the current phase's LimbsCooldownMultiplier, elapses. BossLimbHitbox
 * routes hits to RegisterHit, which counts them only while the drifter can fire. At zero Hp the
 * limb explodes and disposes itself, and OnDisable reports the loss to the boss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossLimb : MonoBehaviour, IColoredElement
{
	[ReflectionGUIField] public float Hp;
	[ReflectionGUIField] public float FireCooldown;
	[ReflectionGUIField] public bool isBodyPart;
    [ReflectionGUIField] public List<BossPattern> Patterns;

	/// <summary>
	/// Hp as authored. It is restored on every Init, so a limb handed out again by the pool starts
	/// full.
	/// </summary>
	private float _base_hp;
    private BallBagRandom _patterns_random;
	private float _time_since_last_pattern;
	private SpriteRenderer _sprite_renderer;
	private Blink	_blink;
	private Drifter _drifter;
	private BossLimbHitbox	_bossLimbHitbox;

	public event Action onInit = () => { };

	public Boss Boss { get; private set; }
	
	private void	Awake ()
	{
		_base_hp = Hp;
		_drifter = this.GetComponent<Drifter>();
		_bossLimbHitbox = GetComponent<BossLimbHitbox>();
	}

	/// <summary>
	/// Every disable of the object notifies the boss, so Init must have set Boss before any disable,
	/// or this throws. A limb only held back by CheckOthersWeapons (the component disabled) is not
	/// lost.
	/// </summary>
	private void	OnDisable()
	{
		if (!this.enabled)
		{
			return;
		}
		if (this.isBodyPart == true)
		{
			// Destroy is deferred to the end of the frame, so the blink cleanup and the boss
			// notification below still run.
			Destroy(this.gameObject);
		}
		if (_blink != null)
		{
			_blink.Dispose();
		}
		this.Boss.LostPart();
	}

	private void	Start ()
	{
		_sprite_renderer = GetComponentInChildren<SpriteRenderer>();
	}

	public void	Init (Boss p_boss)
	{
		this.Boss = p_boss;
		Hp = _base_hp;

        if (Patterns.Count > 0)
        {
            List<int>   weights = new List<int>();
            for (int index = 0; index < Patterns.Count; ++index)
            {
                for (int i = 0; i < Patterns[index].ProbabilityWeight; ++i)
                {
                    weights.Add(index);
                }
            }

            _patterns_random = new BallBagRandom(weights.ToArray(), 3);
        }
        // Infinity makes the first Update after Init fire a pattern at once.
        _time_since_last_pattern = float.PositiveInfinity;

		if (_bossLimbHitbox != null)
		{
			_bossLimbHitbox.Init();
		}

		// The blink exists only for limbs whose drifter can fire; RegisterHit ignores hits on the
		// others.
		if (_drifter.CanFire())
		{
			_blink = new Blink(this.gameObject, 0.1f, new Color(0.75f, 0.75f, 0.75f, 1f));
		}

		this.onInit();
	}

    private void Update()
    {
        _time_since_last_pattern += TimeHelper.Instance.MusicDeltaTime;

        // The wait scales with the phase. FireCooldown 2 with a multiplier of 0.5 fires every 1
        // unit of music time, and a product of 0 fires on every frame with positive music delta.
        if (_time_since_last_pattern > FireCooldown * this.Boss.CurrentPhase.LimbsCooldownMultiplier)
        {
            _time_since_last_pattern = 0f;
            Drifter limb_pattern = SelectPattern();
            if (limb_pattern != null)
            {
                Drifter limb_bullet = Pool.Instance.GetInstance(limb_pattern.GetComponent<PooledGameobject>()).GetComponent<Drifter>();

                limb_bullet.transform.position = this.transform.position;
                limb_bullet.ParentingAngleOffset = 0f;
                limb_bullet.DirectionParent = (limb_bullet.IsDirectionParented() ? _drifter : null);
                limb_bullet.PositionParent = (limb_bullet.IsPositionParented() ? _drifter : null);
                limb_bullet.InitializeParentData();
            }
        }
    }

    public void SetColor(Color p_color)
    {
     if (_sprite_renderer == null)
     {
     _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
     }
     if (_sprite_renderer == null)
     {
     return;
     }
     _sprite_renderer.color = p_color;
    }

    public Color GetColor()
    {
    if (_sprite_renderer == null)
    {
    _sprite_renderer = GetComponentInChildren<SpriteRenderer>();
    }
    if (_sprite_renderer == null)
    {
    return Color.white;
    }
    return (_sprite_renderer.color);
    }

	private Drifter	SelectPattern()
	{
        if (_patterns_random == null)
            return null;
        return (Patterns[_patterns_random.PickValue()].Pattern);
    }



	/// <summary>
	/// Returns how much damage the limb actually absorbed, computed before Hp changes. Hp 30 hit
	/// for 50 returns 30. It returns 0 while the drifter cannot fire. The boss loses exactly this
	/// amount.
	/// </summary>
	public float	RegisterHit(float p_damage)
	{
		if (!_drifter.CanFire())
		{
			return 0f;
		}

		float damage = Mathf.Min(Hp, p_damage);

		this.RegisterDamage(p_damage);

		if (_blink != null && this.gameObject.activeSelf)
		{
			_blink.PerformBlink();
		}

		SoundManager.Instance.PlaySound("sfx_ingame_ennemietouched1");

		return (damage);
	}

	private void RegisterDamage(float p_damage)
	{
		// A limb at zero has already exploded; later hits, even in the same frame, change nothing.
		if (Hp == 0)
		{
			return;
		}
		// Clamping to 0 lets the exact zero comparisons hold.
		Hp = Mathf.Max(0, Hp -  p_damage);
		if (Hp == 0)
		{
			this.Explode();
		}
	}

	private void	Explode()
    {
        // explosion
        PooledGameobject explosion = Pool.Instance.GetInstance("Explosion_" + UnityEngine.Random.Range(1, 4));
        explosion.transform.position = transform.position;
        // Scaled 2x, against 10x for the boss's own explosion.
        explosion.transform.localScale = transform.localScale * 2f;

        // play sound explosion
        SoundManager.Instance.PlaySound("sfx_ingame_explosion_boss");

        GetComponent<PooledGameobject>().Dispose();
    }
}
