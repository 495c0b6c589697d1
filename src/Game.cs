/*
 * Shakes the three gameplay cameras and toggles their visibility. shake() records a start time,
 * and Update then offsets each camera every frame along one random direction. That offset is
 * scaled by intensity, a per-camera factor and the curve, until the normalized time reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
	private const float WORLD_SHAKING = 0.25f;
	private const float BULLET_SHAKING = 0.5f;
	private const float SHIP_SHAKING = 0.75f;
	private const float UI_SHAKING = 1f;

	[Header("Cameras")]
	public Camera scenaryCam;

	public Camera bulletCam;

	public Camera shipCamera;
	
	public Camera UICam;

	public Camera MenuCam;

	[Header("Tremblement de l'écran")]
	public AnimationCurve shakeCurve;
	public float shakeDuration;
	public float shakeIntensity;

    private bool _shaking;
    private float _shakeStartTime;

    private static Game _instance;

    
    public static Game Instance
	{
		get
		{
			return _instance;
		}
    }


	private void Awake()
	{
        _instance = this;
	}

	private void Update()
	{
		if (this._shaking)
		{
			// Unscaled time keeps the shake running when Time.timeScale is 0; for example, a
			// duration of 0.5 with 0.25 s elapsed feeds 0.5 to the curve.
			float relativeTime = (Time.unscaledTime - this._shakeStartTime) / this.shakeDuration;
            Vector3 forceDir = UnityEngine.Random.onUnitSphere * this.shakeIntensity;
            this.shakeCam(this.scenaryCam, forceDir * WORLD_SHAKING * shakeCurve.Evaluate(relativeTime));
            this.shakeCam(this.bulletCam, forceDir * BULLET_SHAKING * shakeCurve.Evaluate(relativeTime));
            this.shakeCam(this.shipCamera, forceDir * SHIP_SHAKING * shakeCurve.Evaluate(relativeTime));
            if (relativeTime >= 1f)
			{
				this._shaking = false;
			}
		}
	}


	public bool visible
	{
		get
		{
			return this.scenaryCam.enabled;
		}
		set
		{
			this.scenaryCam.enabled = value;
			this.bulletCam.enabled = value;
			this.shipCamera.enabled = value;
        }
	}

	public void shake()
	{
        this._shaking = true;
        this._shakeStartTime = Time.unscaledTime;
	}

	private void shakeCam(Camera cam, Vector3 pos)
	{
		// Only x and y are replaced, so each camera keeps its own depth.
		pos.z = cam.transform.localPosition.z;
		cam.transform.localPosition = pos;
	}
}
