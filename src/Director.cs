using UnityEngine;

/// <summary>
/// Runs the level timeline in beats. A plain level ends when the timeline reaches levelLength; a
/// boss level ends when its boss explodes. The scene runs Director after Scrolling, whose Start
/// must have read the game bounds before a level starts.
/// </summary>
public class Director : MonoBehaviour
{
	/// <summary>
	/// Length of a plain level, in beats.
	/// </summary>
	public float levelLength;

	public Boss currentBoss;
	public bool gamePaused;
	public bool gameFreezed;
	public bool isGameEnded;

	private static Director _instance;
	public static Director Instance { get { return _instance; } }

	private float _timeline;
	private bool _timeline_paused;
	private bool _boss_level;
	private bool _level_end_spawned;

	private void Awake()
	{
		_instance = this;
	}

	private void Start()
	{
		this.startLevel();
	}

	private void Update()
	{
		if (_timeline_paused || this.gameFreezed)
		{
			return;
		}
		_timeline += TimeHelper.Instance.MusicDeltaTime;

		if (!_boss_level && !_level_end_spawned && _timeline >= this.levelLength)
		{
			_level_end_spawned = true;
			Pool.Instance.GetInstance("Level_End_Ship_Going");
		}
	}

	/// <summary>
	/// Starts the selected level from beat 0; a boss level also brings in its planet's boss, whose
	/// OnEnable pauses the timeline.
	/// </summary>
	private void startLevel()
	{
		Scrolling.Instance.startLevel();
		GameManager.Instance.resetCollectedStars();
		this.isGameEnded = false;
		_timeline = 0f;
		_timeline_paused = false;
		_level_end_spawned = false;
		_boss_level = GameManager.Instance.isBossLevel();

		if (_boss_level)
		{
			Pool.Instance.GetInstance("Boss_" + GameManager.selectedPlanet.ToString("D2"));
		}
	}

	public void pauseTimeline()
	{
		_timeline_paused = true;
	}

	public void resumeTimeline()
	{
		_timeline_paused = false;
	}

	/// <summary>
	/// Leaves slow motion at once.
	/// </summary>
	public void forceActiveState()
	{
		TimeHelper.Instance.DisableSlow();
	}

	/// <summary>
	/// Planet, one-based zone and hardness, e.g. "1/3/Easy".
	/// </summary>
	public string getLevelString()
	{
		return GameManager.selectedPlanet + "/" + (GameManager.selectedZone + 1) + "/" + GameManager.HARDNESS[GameManager.selectedHardness];
	}

	/// <summary>
	/// Plays the next zone in the same scene.
	/// </summary>
	public void NextStage()
	{
		GameManager.Instance.nextZone();
		Scrolling.Instance.cleanBlocks();
		Score.Instance.resetScore();
		TimeHelper.Instance.Unpause();
		this.startLevel();
	}
}
