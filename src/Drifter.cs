using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves through Movements, timed in beats. Loops[i] is how many times movement i runs in a row
/// (once when missing or below 1); after the last movement the sequence starts over.
/// MovementsCanFire[i] tells whether the drifter may fire during movement i (yes when missing).
/// A position parent carries the drifter along, its own movement adding to the offset taken by
/// InitializeParentData; a direction parent turns the movements by the parent's angle, plus
/// ParentingAngleOffset in degrees.
/// </summary>
public class Drifter : MonoBehaviour
{
	public List<Movement> Movements = new List<Movement>();
	public List<bool> MovementsCanFire = new List<bool>();
	public List<int> Loops = new List<int>();
	public bool DirectionParented;
	public bool PositionParented;
	public float ParentingAngleOffset;
	public Drifter DirectionParent;
	public Drifter PositionParent;

	private int _movement_index;
	private int _loop_count;
	private float _movement_time;
	private Vector3 _position_offset;

	private float Angle
	{
		get
		{
			if (this.DirectionParent == null)
			{
				return this.ParentingAngleOffset;
			}
			return this.DirectionParent.Angle + this.ParentingAngleOffset;
		}
	}

	/// <summary>
	/// A copy reused from the pool starts its sequence over.
	/// </summary>
	private void OnEnable()
	{
		this.Initialize();
	}

	public bool IsDirectionParented()
	{
		return this.DirectionParented;
	}

	public bool IsPositionParented()
	{
		return this.PositionParented;
	}

	public void InitializeParentData()
	{
		if (this.PositionParent != null)
		{
			this._position_offset = this.transform.position - this.PositionParent.transform.position;
		}
	}

	public void Initialize()
	{
		this._movement_index = 0;
		this._loop_count = 0;
		this._movement_time = 0f;
	}

	public bool CanFire()
	{
		return this._movement_index >= this.MovementsCanFire.Count || this.MovementsCanFire[this._movement_index];
	}

	private void Update()
	{
		float delta = TimeHelper.Instance.MusicDeltaTime;
		Vector3 step = Vector3.zero;
		if (this.Movements.Count > 0)
		{
			Movement movement = this.Movements[this._movement_index];
			float radians = this.Angle * Mathf.Deg2Rad;
			float cos = Mathf.Cos(radians);
			float sin = Mathf.Sin(radians);
			step = new Vector3(movement.Speed.x * cos - movement.Speed.y * sin, movement.Speed.x * sin + movement.Speed.y * cos, 0f) * delta;

			this._movement_time += delta;
			if (this._movement_time >= movement.Duration)
			{
				this._movement_time -= movement.Duration;
				this._loop_count++;
				if (this._movement_index >= this.Loops.Count || this._loop_count >= this.Loops[this._movement_index])
				{
					this._loop_count = 0;
					this._movement_index = (this._movement_index + 1) % this.Movements.Count;
				}
			}
		}

		if (this.PositionParent != null)
		{
			this._position_offset += step;
			this.transform.position = this.PositionParent.transform.position + this._position_offset;
		}
		else
		{
			this.transform.position += step;
		}
	}
}
