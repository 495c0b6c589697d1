/*
 * Tracks a scenery block's vertical extent as a Bounds that is Height tall and 10000 wide and
 * deep, centered on the transform. The center is refreshed on enable, every frame and right after
 * each move, so Scrolling reads current bounds within the same frame.
 */
using UnityEngine;

public class ScrollingBlock : CachedMonoBehaviour
{
	public float Height;

	public float margin;

	private Bounds _bounds;

	public float WidthOffset;
	public float HeightOffset;

	public Bounds CurrentBounds
	{
		get
		{
			return this._bounds;
		}
	}

    public PooledGameobject PooledGameobject { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		this._bounds = new Bounds(this.transform.position, new Vector3(10000f, this.Height, 10000f));
        PooledGameobject = GetComponent<PooledGameobject>();
    }

	private void OnEnable()
	{
		this.UpdateBounds();
	}

	private void Update()
	{
		this.UpdateBounds();
	}

	private void UpdateBounds()
	{
		this._bounds.center = this.transform.position;
	}

	public void OffsetPosition(Vector3 p_offset)
	{
		this.transform.position += p_offset;
		this.UpdateBounds();
	}

	public void Move(Vector3 p_position)
	{
		this.transform.position = p_position;
		this.UpdateBounds();
	}
}
