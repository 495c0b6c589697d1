/*
 * Scrolls a vertical strip of pooled scenery blocks past the screen bounds. Each frame, Update
 * moves every block, returns blocks that have left the screen to the pool, and spawns a new block
 * beyond the farthest one once no block covers the entry edge. ReachBlock queues a block that
 * becomes the target; when the target passes the bottom, the scroll damps to a stop and the
 * delegate runs once. startLevel relies on the screen bounds cached in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scrolling : MonoBehaviour
{
	public List<ScrollingBlock> Blocks;

	public Camera SceneryCamera;

	public Vector3 Speed;

	public AnimationCurve FovCurve;

	public float FovCurveDuration;

	public float MinFov;

	public float MaxFov;

	[Header("Stage List")]
	public ScrollBloc[] blocsList;

    private static Scrolling _instance = null;
	public static Scrolling Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<Scrolling>();
            return _instance;
        }
    }

	private Bounds _frustrum_bounds;

	private List<Vector2> _corners;

	private ScrollingBlock _scrolling_block_to_add;

	private ScrollingBlock _target_block;

	private float _target_block_offset;

	private Vector3 _slowdown_velocity;

	private Vector3 _current_speed;

	private bool _fov_progress_enabled;

	private Boss.ScrollEndedDelegate _scroll_end_delegate;

	private void Awake()
	{
        if (_instance == null)
            _instance = this;
	}

	private void Start()
	{
		this._frustrum_bounds = GameBounds.Instance.ScreenBorderBounds;
		this._fov_progress_enabled = false;
	}

	private void Update()
	{
        if (Director.Instance.gameFreezed)
            return;

		if (this._fov_progress_enabled)
		{
			this.SceneryCamera.fieldOfView = Mathf.Lerp(this.MinFov, this.MaxFov, this.FovCurve.Evaluate(Time.timeSinceLevelLoad / this.FovCurveDuration));
		}

		if (this._target_block == null)
		{
			this._current_speed = this.Speed;
		}
		else if (this.IsPastSide(this._target_block, 2, this._target_block_offset))
		{
			this._fov_progress_enabled = false;
			// SmoothDamp eases the speed toward zero with a 0.15 s smoothing time instead of
			// stopping at once; the delegate is then cleared so it fires once per ReachBlock.
			this._current_speed = Vector3.SmoothDamp(this._current_speed, Vector3.zero, ref this._slowdown_velocity, 0.15f);
			if (this._scroll_end_delegate != null)
			{
				this._scroll_end_delegate();
				this._scroll_end_delegate = null;
			}
		}
		else
		{
			this._current_speed = this.Speed;
		}

		for (int m = 0; m < this.Blocks.Count; m++)
		{
			this.Blocks[m].OffsetPosition(this._current_speed * Time.deltaTime);
		}

		bool removed;
		do
		{
			removed = false;
			for (int i = 0; i < this.Blocks.Count; i++)
			{
				if (this.IsPastSide(this.Blocks[i], 8) || this.IsPastSide(this.Blocks[i], 2))
				{
					this.Blocks[i].PooledGameobject.Dispose();
					this.Blocks.RemoveAt(i);
					removed = true;
					break;
				}
			}
        } while (removed);

		bool spawnBlock = true;
		for (int j = 0; j < this.Blocks.Count; j++)
		{
			// The edge tested is the one blocks enter from: with Speed.y negative, blocks move
			// down, so a new block is needed once none overlaps the top.
			if (this.IsOverlappingSide(this.Blocks[j], (this.Speed.y >= 0f) ? 2 : 8))
			{
				spawnBlock = false;
				break;
			}
		}
		if (spawnBlock)
		{
			ScrollingBlock scrollingBlock = null;

			if (_scrolling_block_to_add != null)
            {
                // A queued block is fetched from the pool through its own PooledGameobject and
                // becomes the target.
                scrollingBlock = Pool.Instance.GetInstance(_scrolling_block_to_add.GetComponent<PooledGameobject>()).GetComponent<ScrollingBlock>();
                _target_block = scrollingBlock;
			}
            else
            {
                scrollingBlock = Pool.Instance.GetInstance(getBlocName()).GetComponent<ScrollingBlock>();
            }

            // The new block is placed so that its edge meets the farthest covered point. For
            // example, with the top covered at 40 and a Height of 20, the block is centered at 50
            // plus HeightOffset, at depth 250.
            scrollingBlock.Move(new Vector3(0f + scrollingBlock.WidthOffset, this.GetFarthestPointCovered((this.Speed.y >= 0f) ? 2 : 8) + scrollingBlock.Height / 2f * ((this.Speed.y >= 0f) ? -1f : 1f) + scrollingBlock.HeightOffset, 250f));
			_scrolling_block_to_add = null;
			this.Blocks.Add(scrollingBlock);

            testBlockException(scrollingBlock);
		}
	}


	public void cleanBlocks()
	{
        //reset background
        GameObject[] backgrounds = GameObject.FindGameObjectsWithTag("Background");

		for(int i = 0; i < backgrounds.Length; i++)
        {
			PooledGameobject poolObject = backgrounds[i].GetComponent<PooledGameobject>();
			if (poolObject != null)
            {
				Destroy(poolObject.gameObject);
			}
		
		}

		Blocks.Clear();
    }

	public void startLevel()
	{
		//setup speed and camera
        int lvl = GameManager.Instance.currentLevel-1;
        // Planet N reads blocsList[N - 1], and the negated speed makes the blocks scroll downward.
        this.Speed.y = -this.blocsList[lvl].speed;
        SceneryCamera.transform.position = blocsList[lvl].position;

		ScrollingBlock firstBlock;
        firstBlock = Pool.Instance.GetInstance(getBlocName()).GetComponent<ScrollingBlock>();
		// The first block sits with its bottom on the screen's bottom edge.
		firstBlock.Move(new Vector3(0f + firstBlock.WidthOffset, this._frustrum_bounds.min.y + firstBlock.Height / 2f + firstBlock.HeightOffset, 250f));
		this.Blocks.Add(firstBlock);

        testBlockException(firstBlock);
    }

	public void ReachBlock(ScrollingBlock p_block, float p_time, float p_height_offset, Boss.ScrollEndedDelegate p_delegate)
	{
		this._scrolling_block_to_add = p_block;
		this._target_block_offset = p_height_offset;
		this._scroll_end_delegate = p_delegate;
	}

	private bool IsPastSide(ScrollingBlock p_block, int p_direction, float p_offset = 0f)
	{
        switch (p_direction)
		{
		case 2:
			// Direction 2 tests the bottom edge and direction 8 the top edge, with the offset
			// moving the line toward the screen center. On non-boss levels, a block counts as past
			// the top only once its bottom is a margin beyond it.
			return p_block.CurrentBounds.max.y <= this._frustrum_bounds.min.y + p_offset;
		case 8:
			return p_block.CurrentBounds.min.y - (GameManager.Instance.isBossLevel()?0f:p_block.margin) >= this._frustrum_bounds.max.y - p_offset;
		default:
			return false;
		}
	}

	private bool IsOverlappingSide(ScrollingBlock p_block, int p_direction)
	{
		switch (p_direction)
		{
		case 2:
			return this._frustrum_bounds.min.y <= p_block.CurrentBounds.max.y && this._frustrum_bounds.min.y >= p_block.CurrentBounds.min.y;
		case 8:
			// On non-boss levels, a block covers the top edge only if it spans from a margin below
			// it to a margin above it.
			return this._frustrum_bounds.max.y + (GameManager.Instance.isBossLevel() ? 0f : p_block.margin) <= p_block.CurrentBounds.max.y && this._frustrum_bounds.max.y - (GameManager.Instance.isBossLevel() ? 0f : p_block.margin) >= p_block.CurrentBounds.min.y;
		default:
			return false;
		}
	}

	private float GetFarthestPointCovered(int p_direction)
	{
		switch (p_direction)
		{
		case 2:
			// Starts at 0, so with no blocks the result is 0; the bottom result never exceeds 0
			// and the top result never goes below 0.
			float minPos = 0f;
			for (int i = 0; i < this.Blocks.Count; i++)
			{
				minPos = Mathf.Min(this.Blocks[i].CurrentBounds.min.y, minPos);
			}
			return minPos;
		case 8:
			float maxPos = 0f;
			for (int j = 0; j < this.Blocks.Count; j++)
			{
				maxPos = Mathf.Max(this.Blocks[j].CurrentBounds.max.y, maxPos);
			}
			return maxPos;
		default:
			return 0f;
		}
	}


	string getBlocName()
    {
        if (GameManager.Instance.isBossLevel())
            return getBlocName(GameManager.bossBlocTarget);
        
        return getBlocName(-1);
    }

    string getBlocName(int id)
    {
        int lvl = GameManager.Instance.currentLevel - 1;
        string name = blocsList[lvl].name;
        int maxInt = blocsList[lvl].count+1;
        // Integer Random.Range excludes its maximum, so a count of 5 yields ids 1 to 5, e.g.
        // "Name_Bloc_03"; a non-negative id, as boss levels pass, is used as is.
        int idInt = id < 0 ? Random.Range(1, maxInt) : id;

        return name + "_Bloc_" + idInt.ToString("D2");
    }

    void testBlockException(ScrollingBlock block)
    {
    }
}
