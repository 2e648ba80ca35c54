/*
 * Manages one straight tentacle segment: a sprite stretched from line.pos1 along a cached angle,
 * plus the cores that ride on it. Setting distance calls Invalidate, which moves the end point,
 * rescales and rotates the sprite, and repositions every core. Each core stores reverseDistance,
 * measured back from the tip. reallocateCoreList and allocateCoreList move cores between segments
 * when a tentacle shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

public class TentaclerBase
{
	private Tentacler parentObj;
	public tk2dSprite baseSprite;
	private float spriteWidth;

	public float _angle;
	private float cosA, sinA;
	private float _distance;
	
	public int depositedSeed;
	
	public List<Core> coreList = new List<Core>();

	public Line2 line = Line2.zero;

	public TentaclerBase(tk2dSprite spritePrefab, Tentacler parentObj)
	{
		this.parentObj = parentObj;
		// The width comes from the information prefab, not from the spritePrefab argument, and it
		// is the divisor for the sprite's X scale.
		spriteWidth = parentObj.information.tentaclerSpritePrefab.GetBounds().size.x;

		baseSprite = (tk2dSprite) Object.Instantiate(spritePrefab);
		baseSprite.transform.parent = parentObj.transform;
		baseSprite.transform.localPosition = Vector3.zero;
	}

	// Public

	public float angle
	{
		get
		{
			return _angle;
		}
		set
		{
			_angle = value;
			// Cosine and sine are cached in radians for locateCore, e.g. 90 gives 0 and 1. Only
			// the distance setter redraws, so set angle before distance.
			cosA = Mathf.Cos(value / 180f * Mathf.PI);
			sinA = Mathf.Sin(value / 180f * Mathf.PI);
		}
	}

	public float distance
	{
		get
		{
			return _distance;
		}
		set
		{
			_distance = value;
			Invalidate();
		}
	}

	public void Invalidate()
	{
		if(baseSprite != null)
		{
			line.pos2 = line.PositionWithAngle(distance, angle);

			float scaleX = distance / spriteWidth;
			baseSprite.transform.position = Utils.vector2to3(line.pos1, parentObj.transform.position.z);
			
			// A zero or negative length is clamped to a tiny positive scale, e.g. distance 0 gives
			// 1e-7.
			if(scaleX <= 0)
				scaleX = 0.0000001f;

			baseSprite.transform.localScale = new Vector3(scaleX, 1, 1);
			baseSprite.transform.rotation = Quaternion.Euler(0, 0, line.Angle());

		}
			
		foreach(Core core in coreList)
		{
			locateCore(core);
		}
	}

	public void attachCoreOnReverseDistance(Core core, float axisZ)
	{
		core.core.transform.position = new Vector3(0, 0, -1); // core should behind other resources

		locateCore(core);

		coreList.Add(core);
	}

	public void locateCore(Core core)
	{
		// core
		float fromPoint = distance - core.reverseDistance;
		Vector2 resultPoint = line.PositionWithAngle(fromPoint, cosA, sinA);
		core.core.transform.position = Utils.vector2to3(resultPoint, -1f);

		// A core whose reverseDistance reaches past the start is hidden, not removed.
		if(fromPoint <= 0)
		{
			core.ShowCore(false);
		}
		else
		{
			core.ShowCore(true);
		}
	}

	public void removeAllCore()
	{
		PoolManagerCustom poolMgr = GameObject.FindGameObjectWithTag("PoolManager").GetComponent<PoolManagerCustom>();
		foreach(Core core in coreList)
		{
			poolMgr.Push("Core", core.core);
		}
		coreList.Clear();
	}

	// This function used when tentacler reducing and some core has not disappeared yet
	public List<Core> reallocateCoreList(float totalDistance)
	{
		List<Core> removeFromThisList = new List<Core>();
		
		foreach(Core core in coreList)
		{
			// With totalDistance 10 and distance 6, a core at reverse 3 sits at 7 and is returned.
			// A core at reverse 5 stays and becomes 1, which keeps it 5 from the start.
			if(totalDistance - core.reverseDistance > distance)
			{
				removeFromThisList.Add(core);
			}
			else
			{
				core.reverseDistance -= (totalDistance - distance);
			}
		}
		
		foreach(Core core in removeFromThisList)
		{
			coreList.Remove(core);
		}
		
		return removeFromThisList;
	}

	// Map to new distance
	public void allocateCoreList(List<Core> coreList)
	{
		// The passed list becomes this segment's own list, and each reverseDistance is flipped to
		// distance minus its value, e.g. distance 4 and reverse 3 gives 1.
		this.coreList = coreList;
		foreach(Core core in coreList)
		{
			core.reverseDistance = distance - core.reverseDistance;
		}
	}
}
