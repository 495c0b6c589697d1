using System;

/// <summary>
/// Calls back once when the time rolled in reaches the duration. TimeHelper rolls it with real or
/// scaled time (IgnoreTimescale), in seconds or beats (BeatBased).
/// </summary>
public class EventTimer
{
	public bool IgnoreTimescale;
	public bool BeatBased;

	private float _duration;
	private float _elapsed;
	private Action _callback;
	private bool _fired;

	public EventTimer(float p_duration, Action p_callback)
	{
		_duration = p_duration;
		_callback = p_callback;
	}

	public void Roll(float p_delta_time)
	{
		if (_fired)
		{
			return;
		}
		_elapsed += p_delta_time;
		if (_elapsed >= _duration)
		{
			_fired = true;
			_callback();
		}
	}
}
