/*
 * Scores hits in chains. Each scoring event resets a timer, adds its points to the pending chain
 * and raises the multiplier by a fixed step. When no event arrives within ChainDuration of music
 * time, Update ends the chain and banks the points times one plus the multiplier. Grazes add
 * straight to the total.
 */
using UnityEngine;


public class Score : MonoBehaviour
{
	public float ScoreChainPointsMultiplier;

	public float GrazePoints;

	public float ChainDuration;

	private float __total_score;

	private float _currentChainPoints;

	private float _currentChainMultiplier;

	private static Score _instance = null;

	public static Score Instance
	{
		get
		{
			return _instance;
		}
	}

	public int score
	{
		get
		{
			return (int)this._total_score;
		}
	}

	private float _total_score
	{
		get
		{
			return this.__total_score;
		}
		set
		{
			this.__total_score = value;
			this.refreshScore();
		}
	}

	public float TimeSinceLastScoringEvent
	{
		get;
		private set;
	}

	public float CurrentChainPoints
	{
		get
		{
			return this._currentChainPoints;
		}
		private set
		{
			this._currentChainPoints = value;
			this.refreshScore();
		}
	}

	public float CurrentChainMultiplier
	{
		get
		{
			return this._currentChainMultiplier;
		}
		private set
		{
			this._currentChainMultiplier = value;
			this.refreshMultiply();
			AchievementManager.checkMultiplyAchievements(this._currentChainMultiplier);
		}
	}

	private void Awake()
	{
		_instance = this;
		// Starting the timer at ChainDuration means no chain is open, so the first Update just
		// ends an empty chain.
		this.TimeSinceLastScoringEvent = this.ChainDuration;
	}

	private void Update()
	{
		this.TimeSinceLastScoringEvent += TimeHelper.Instance.MusicDeltaTime;
		if (this.TimeSinceLastScoringEvent > this.ChainDuration)
		{
			this.EndChain();
		}
	}

	public void PushScoringEvent(float p_points)
	{
		this.TimeSinceLastScoringEvent = 0f;
		this.CurrentChainPoints += p_points;
		this.CurrentChainMultiplier += this.ScoreChainPointsMultiplier;
	}

	public void PushGrazingEvent()
	{
		this._total_score += this.GrazePoints;
	}

	public void EndChain()
	{
		// Example: three events of 100 points with a step of 0.5 leave 300 points and a multiplier
		// of 1.5, which banks 300 × 2.5 = 750.
		this._total_score += this.CurrentChainPoints * (1f + this.CurrentChainMultiplier);
		this.CurrentChainMultiplier = 0f;
		this.CurrentChainPoints = 0f;
	}

	public void ClearChain()
	{
		this.EndChain();
		this.TimeSinceLastScoringEvent = this.ChainDuration;
	}

	public void resetScore()
	{
		this.CurrentChainMultiplier = 0f;
		this.CurrentChainPoints = 0f;
		this._total_score = 0f;
	}

	private void refreshScore()
	{
		// Shows the total plus the pending chain value, truncated and zero-padded to ten digits.
		InGameUIEventHandler.Instance.ScoreLabel.text = ((int)(this.__total_score + this.CurrentChainPoints * (1f + this.CurrentChainMultiplier))).ToString("D10");
	}

	private void refreshMultiply()
	{
		InGameUIEventHandler.Instance.MultiplyLabel.text = "x" + (this.CurrentChainMultiplier + 1f);
	}
}
