using UnityEngine;

/// <summary>
/// The in-game HUD: score and multiplier labels, and whether the ship select is offered.
/// </summary>
public class InGameUIEventHandler : MonoBehaviour
{
	public UILabel ScoreLabel;
	public UILabel MultiplyLabel;
	public bool ShipSelectEnabled;

	private static InGameUIEventHandler _instance;
	public static InGameUIEventHandler Instance { get { return _instance; } }

	private void Awake()
	{
		_instance = this;
	}
}
