/*
 * Scene singleton that supplies frame deltas in real, game and music time and manages
 * Time.timeScale. Music deltas scale by Bpm/60 so other code can count in beats; the Real variants
 * use realtimeSinceStartup and ignore timeScale. Slow with a step eases timeScale toward a target
 * over frames, keeping fixedDeltaTime and sound pitch in step; without a step it changes at once.
 * Registered EventTimers roll each Update by the delta their flags choose, and additions and
 * removals are queued until after the roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeHelper : MonoBehaviour
{
	private const float _slow_factor = 0.15f;
	/// <summary>
	/// The physics step at timeScale 1. While easing, it is scaled by timeScale, so 0.5 gives 0.01.
	/// </summary>
	private const float _fixed_time = 0.02f;

	private static TimeHelper	_instance = null;

	// gestion de timescale progressif
	private float			_last_real_time_since_startup;
	/// <summary>
	/// The easing target, and the change per real second toward it. A step of 0 means no easing is
	/// running.
	/// </summary>
	private float			_timescale_target;
	private float			_timescale_step;
	private List<EventTimer>	_lst_timers = new List<EventTimer>();
	private List<EventTimer>	_lst_timers_to_add = new List<EventTimer>();
	private List<EventTimer>	_lst_timers_to_remove = new List<EventTimer>();


	public static TimeHelper	Instance
	{
		get { return _instance; }
	}

	public	float	MusicDeltaTime { get; private set; }
	public	float	MusicFixedDeltaTime { get; private set; }
	public	float	RealDeltaTime { get; private set; }
	public	float	RealMusicDeltaTime { get; private set; }

	public	float	NormalSpeed { get; set; }

	private void	Awake()
	{
		TimeHelper._instance = this;
		this.NormalSpeed = 1f;
	}

	public void AddTimer(EventTimer _timer)
	{
		_lst_timers_to_add.Add(_timer);
	}

	public void RemoveTimer(EventTimer _timer)
	{
		_lst_timers_to_remove.Add(_timer);
	}

	private void Update()
	{
		// At 120 BPM the factor is 2, so a deltaTime of 0.016 becomes 0.032 beats.
		this.MusicDeltaTime = Time.deltaTime * (MusicSource.Instance.Bpm / 60f);
		// Real time ignores timeScale, so timers flagged IgnoreTimescale keep running while slowed
		// or paused. The first frame measures from zero, and the one after ResetTime from the reset.
		this.RealDeltaTime = (Time.realtimeSinceStartup - _last_real_time_since_startup);
		this.RealMusicDeltaTime = this.RealDeltaTime * (MusicSource.Instance.Bpm / 60f);
		this._last_real_time_since_startup = Time.realtimeSinceStartup;

		if (!Mathf.Approximately(_timescale_step, 0f)
		&& !Director.Instance.gamePaused)
		{
			// A negative step slows down, between the target and NormalSpeed; a positive step
			// speeds up, between 0 and the target. From 1 toward 0.15 at step -2, a real delta of
			// 0.1 gives 0.8, and the target is reached after about 0.43 s. Easing pauses while the
			// game is paused.
			Time.timeScale = Mathf.Clamp
			(
				Time.timeScale + _timescale_step * this.RealDeltaTime,
				_timescale_step < 0f ? _timescale_target : 0f,
				_timescale_step > 0f ? _timescale_target : this.NormalSpeed
			);
			Time.fixedDeltaTime = TimeHelper._fixed_time * Time.timeScale;
			MusicSource.Instance.Source.pitch = Time.timeScale;
			SoundMaestro.Instance.pitchSounds(Time.timeScale);

			if (Mathf.Approximately(Time.timeScale, _timescale_target))
			{
				_timescale_step = 0f;
			}
		}

		// Each timer picks its delta from two flags: real or scaled time, and beats or seconds.
		for (int index = 0; index < _lst_timers.Count; index++)
		{
			if (_lst_timers[index].IgnoreTimescale)
			{
				if (_lst_timers[index].BeatBased)
				{
					_lst_timers[index].Roll(this.RealMusicDeltaTime);
				}
				else
				{
					_lst_timers[index].Roll(this.RealDeltaTime);
				}
			}
			else if (_lst_timers[index].BeatBased)
			{
				_lst_timers[index].Roll(this.MusicDeltaTime);
			}
			else
			{
				_lst_timers[index].Roll(Time.deltaTime);
			}
		}

		// Timers queued during the loop above join only here, so the list is never changed while
		// it is being iterated.
		while (_lst_timers_to_add.Count > 0)
		{
			_lst_timers.Add(_lst_timers_to_add[0]);
			_lst_timers_to_add.Remove(_lst_timers_to_add[0]);
		}

		while (_lst_timers_to_remove.Count > 0)
		{
			_lst_timers.Remove(_lst_timers_to_remove[0]);
			_lst_timers_to_remove.Remove(_lst_timers_to_remove[0]);
		}
	}

	private void	FixedUpdate()
	{
		this.MusicFixedDeltaTime = Time.fixedDeltaTime * (MusicSource.Instance.Bpm / 60f);
	}

	public	void	Pause(bool p_on)
	{
		// Unpausing sets the slowed rate NormalSpeed × 0.15, not full speed; NormalSpeed 1 gives
		// 0.15. fixedDeltaTime is left unchanged.
		Time.timeScale = (p_on ? 0 : this.NormalSpeed * TimeHelper._slow_factor);

		if (SoundMaestro.Instance.ambianceSound != null)
		{
			SoundMaestro.Instance.ambianceSound.pitch = Time.timeScale;
		}
	}

	public	void	Pause()
	{
		this.Pause(true);
	}

	public	void	Unpause()
	{
		this.Pause(false);
	}

	public	bool	IsPaused()
	{
		return (Time.timeScale == 0);
	}

	public	void	Slow(bool p_on, float? p_step = null)
	{
		if (p_step == null)
		{
			// The immediate change sets an absolute 0.15 that does not scale with NormalSpeed, and
			// pairs it with a fixed step of 0.003. Restoring uses NormalSpeed and 0.02.
			Time.timeScale = (p_on ? TimeHelper._slow_factor : this.NormalSpeed);
			Time.fixedDeltaTime = (p_on ? 0.003f : TimeHelper._fixed_time);
		}
		else
		{
			_timescale_target = (p_on ? TimeHelper._slow_factor : this.NormalSpeed);
			_timescale_step = p_step.Value;
		}
	}

	public	void	Slow(float? p_step = null)
	{
		this.Slow(true, p_step);
	}

	public	void	DisableSlow(float? p_step = null)
	{
		this.Slow(false, p_step);
	}

	public	bool	IsSlowed()
	{
		// Also true while paused, because 0 is below any positive NormalSpeed.
		return (Time.timeScale < this.NormalSpeed);
	}

	public	void	ResetTime()
	{
		// Moves the real-time baseline to now, so the next RealDeltaTime starts here, and drops
		// all timers, pending ones included.
		_last_real_time_since_startup = Time.realtimeSinceStartup;
		_lst_timers.Clear();
		_lst_timers_to_add.Clear();
		_lst_timers_to_remove.Clear();
	}
}
