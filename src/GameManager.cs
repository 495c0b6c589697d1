/*
 * Holds the selected planet, zone and difficulty, along with the per-difficulty enemy tuning
 * tables. The selection lives in static fields so it outlives scene loads, and the static setters
 * also copy it into the single instance. While a selection is still -1, Awake falls back to the
 * inspector start values. Zone progression, unlocking through PrefManager and boss lookup all read
 * the static selection.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public enum DIFFICULTY
	{
		NONE = -1,
		EASY,
		MEDIUM,
		HARD,
		EXTREME
	}

    [Header("Paramètres Divers")]
    public bool hideWeaponInPassiveMode = true;

    [Space(6)]

	public const int MAX_WORLD = 4;
	public const int MAX_ZONE = 10;
	public const int ZONE_STARS = 3;

	public int startPlanet;

	public int startZone;

    public static bool ask4RateOnce = true; //once per game session

    public static bool runOnce = true;

	private static int _selectedPlanet = -1;
	private static int _selectedZone = -1;
	private static int _selectedHardness = -1;
	public static int bossBlocTarget = -1;
	public static float lastBeatsOfLevel = 0f;

	public DIFFICULTY difficulty;

	[Header("Tableau des difficultés")]
	public float[] enemyLife;

	public float[] enemyFireRate;

	public float[] enemyBulletSpeed;

	public float[] enemyBulletQuantity;

	private int _difficulty;

	private int _currentLevel;

	private int _currentZone;

	public static bool unlockAllZones = false;

    public static readonly string[] HARDNESS = new string[] { "Easy", "Medium", "Hard", "Extreme" };

    [Header("Données de Boss")]
    public BossData[] bossData;

	public static int selectedPlanet
	{
		get
		{
			return _selectedPlanet;
		}
		set
		{
			GameManager manager = Instance;
			GameManager._selectedPlanet = value;
			manager._currentLevel = value;
			manager.startPlanet = value;
		}
	}

	public static int selectedZone
	{
		get
		{
			return _selectedZone;
		}
		set
		{
			GameManager manager = Instance;
			GameManager._selectedZone = value;
			manager._currentZone = value;
			manager.startZone = value;
		}
	}

	public static int selectedHardness
	{
		get
		{
			return _selectedHardness;
		}
		set
		{
			// The enum and the int copy are written together, and a value of -1 becomes
			// DIFFICULTY.NONE.
			Instance.difficulty = (DIFFICULTY)value;
			Instance._difficulty= GameManager._selectedHardness = value;
		}
	}

	private static GameManager _instance;

    public static GameManager Instance
	{
		get
		{
            if (_instance == null)
                _instance = FindObjectOfType<GameManager>();
			return _instance;
		}
	}

	private void Awake()
	{
        // A second GameManager destroys itself, so the first one, kept across loads, stays the
        // instance.
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(this);

			// Reassigning through the setters pushes the chosen values back into the static
			// fields, so later scenes see the same selection.
			_currentLevel = (selectedPlanet < 0) ? startPlanet : selectedPlanet;
			selectedPlanet = _currentLevel;

			_currentZone = (selectedZone < 0) ? startZone : selectedZone;
			selectedZone = _currentZone;
			
			_difficulty = (int)((selectedHardness < 0) ? difficulty : (DIFFICULTY)selectedHardness);
            selectedHardness = _difficulty;
        }
	}

	public bool isTuto
	{
		get
		{
			return this._currentLevel == 0;
		}
	}

	public int hardNess
	{
		get
		{
			return this._difficulty;
		}
		set
		{
			this._difficulty = value;
		}
	}

	public int currentLevel
	{
		get
		{
			return this._currentLevel;
		}
	}

	public int collectedStars
	{
		get;
		set;
	}

	public bool isBossLevel()
	{
		return isBossLevel(selectedPlanet, selectedZone);
	}

	public bool isBossLevel(int planet, int zone)
	{
		for (int i = 0; i < this.bossData.Length; i++)
		{
			// bossData zones are 1-based, so a boss entry with zone 3 matches selected zone index
			// 2. As a side effect, the match's blocTarget (or -1) is stored in bossBlocTarget,
			// which Scrolling reads to pick the boss block.
			if (this.bossData[i].planet == planet && this.bossData[i].zone == zone + 1)
			{
				bossBlocTarget = this.bossData[i].blocTarget;
				return true;
			}
		}
		bossBlocTarget = -1;
		return false;
	}

	public void collectStar()
	{
		this.collectedStars++;
    }

	public void nextZone()
	{
		// Zones wrap into the next planet: zone 9 plus one reaches MAX_ZONE (10), becomes zone 0
		// and moves the planet index up by one.
		this._currentZone = selectedZone + 1;
		if (this._currentZone >= MAX_ZONE)
		{
			this._currentZone -= MAX_ZONE;
			this._currentLevel = selectedPlanet + 1;
		}
		selectedZone = this._currentZone;
		selectedPlanet = this._currentLevel;
	}

	public void resetCollectedStars()
	{
		this.collectedStars = 0;
	}


	public void unlockNextZone()
	{
		int nextZone = selectedZone + 1;
		int nextWorld = selectedPlanet;

		if (nextZone >= MAX_ZONE)
		{
			nextZone -= MAX_ZONE;
			nextWorld++;
		}
		// A star count of 0 or more means the zone is already unlocked at that difficulty; writing
		// 0 unlocks it.
		if(PrefManager.getZoneStars(nextWorld, nextZone, selectedHardness) >= 0)
			return;
		
		PrefManager.setZoneStars(0, nextWorld, nextZone, selectedHardness);

		// Entering a new world also unlocks its first zone at the next harder difficulty and at
		// all easier ones, stopping early at the first one already unlocked. For example,
		// finishing zone 9 on MEDIUM (1) unlocks zone 0 on HARD, skips MEDIUM, then unlocks it on
		// EASY.
		if (nextZone == 0)
		{
			int nextHard = Mathf.Clamp(selectedHardness + 1, (int)DIFFICULTY.EASY, (int)DIFFICULTY.EXTREME);
			for (int i = nextHard; i >= (int)DIFFICULTY.EASY; i--)
			{
				if (i == selectedHardness)
					continue;
                if (PrefManager.getZoneStars(nextWorld, nextZone, i) >= 0)
                    return;
				PrefManager.setZoneStars(0, nextWorld, nextZone, i);
			}
        }
    }
	
	public int getEnemyHealth(int maxHealth)
    {
		// Uses the stored difficulty with no boss override; maxHealth 100 with an enemyLife of 1.5
		// gives 150, with any fraction truncated.
		return (int) (maxHealth * enemyLife[this._difficulty]);
	}

	public float getEnemyFireRate()
	{
		// Boss levels always read the EXTREME row, whatever difficulty is selected.
		int hardness = ((Instance.isBossLevel())? (int)DIFFICULTY.EXTREME : selectedHardness);
		return this.enemyFireRate[hardness];
	}

	public float getEnemyBulletSpeed()
	{
		int hardness = ((Instance.isBossLevel()) ? (int)DIFFICULTY.EXTREME : selectedHardness);
		return this.enemyBulletSpeed[hardness];
	}

	public float getEnemyBulletQuantity()
	{
        int hardness = ((Instance.isBossLevel()) ? (int)DIFFICULTY.EXTREME : selectedHardness);
        // The value is clamped to 0..1, so table entries above 1 act as 1.
        return Mathf.Clamp01(this.enemyBulletQuantity[hardness]);
	}
}
