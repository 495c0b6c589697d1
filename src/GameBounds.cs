using UnityEngine;

/// <summary>
/// The screen's borders in the scenery plane: what the scenery camera sees at distance in front
/// of it, centred on the camera's x and y. Depth is huge so only x and y matter.
/// </summary>
public class GameBounds : MonoBehaviour
{
	public Camera SceneryCamera;
	public float distance;
	public Bounds ScreenBorderBounds;

	private static GameBounds _instance;
	public static GameBounds Instance { get { return _instance; } }

	private void Awake()
	{
		_instance = this;
		float height = 2f * this.distance * Mathf.Tan(this.SceneryCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		Vector3 position = this.SceneryCamera.transform.position;
		this.ScreenBorderBounds = new Bounds(new Vector3(position.x, position.y, 0f), new Vector3(height * this.SceneryCamera.aspect, height, 10000f));
	}
}
