using UnityEngine;

/// <summary>
/// Tints the target's IColoredElement for a while, then puts back the colour it had before the
/// blink. A blink during a blink keeps the first original colour and restarts the wait.
/// </summary>
public class Blink
{
	private IColoredElement _element;
	private float _duration;
	private Color _color;
	private Color _original_color;
	private EventTimer _timer;

	public Blink(GameObject p_target, float p_duration, Color p_color)
	{
		_element = p_target.GetComponent<IColoredElement>();
		_duration = p_duration;
		_color = p_color;
	}

	public void PerformBlink()
	{
		this.PerformBlink(_color);
	}

	public void PerformBlink(Color p_color)
	{
		if (_timer == null)
		{
			_original_color = _element.GetColor();
		}
		else
		{
			TimeHelper.Instance.RemoveTimer(_timer);
		}
		_element.SetColor(p_color);
		_timer = new EventTimer(_duration, this.Restore);
		TimeHelper.Instance.AddTimer(_timer);
	}

	public void Dispose()
	{
		if (_timer != null)
		{
			this.Restore();
		}
	}

	private void Restore()
	{
		TimeHelper.Instance.RemoveTimer(_timer);
		_timer = null;
		_element.SetColor(_original_color);
	}
}
