/*
 * Tracks how much of a chunk's mesh is painted by sampling it into small box-shaped points. Init
 * probes a grid over the MeshCollider bounds with +Z rays, groups hits on each row into runs and
 * fills each run with points. Paint and Erase flip the points whose bounds overlap a touch box and
 * keep the painted and cleared counters in step. After each change the matching ratio is checked
 * against 0.9. OnChunkFilled or OnChunkCleared is raised once, then not again until that ratio
 * drops below 0.9, and both directions share one isNeedShowEffect flag. Init must run before Paint
 * or Erase so that mcBounds and points are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChunkPoint
{
	/// <summary>
	/// Used both as the world size of each point box and as a fraction of the collider's size for
	/// the probe grid step in Init.
	/// </summary>
	public static Vector3 pointSize = new Vector3(0.03f, 0.03f, 0.03f);
	public static Vector3 touchSize = new Vector3(0.03f, 0.03f, 0.03f);
	public Bounds bounds;
	public bool isPainted;

	public ChunkPoint()
	{
		bounds = new Bounds();
		isPainted = false;
	}

	public ChunkPoint(Vector3 pos)
	{
		bounds = new Bounds(pos, pointSize);
		isPainted = false;
	}
}

public class ChunkPaintedPercents
{	
	public ChunkFilled OnChunkFilled;
	public ChunkFilled OnChunkCleared;
	public bool isBrushEnabled;
	private List<ChunkPoint> points = new List<ChunkPoint>();
	private GameObject chunk;
	private bool isNeedShowEffect = true;
	private Bounds mcBounds = new Bounds();
	private int lastColorIndex = -1;

	private int paintedPointsCounter;
	private int clearedPointsCounter;

	public delegate void ChunkFilled(GameObject chunk, bool isNeedAdditionalFill);
	
	public void Init(GameObject chunk)
	{
		paintedPointsCounter = 0;
		isNeedShowEffect = true;
		this.chunk = chunk;
		MeshCollider mc = chunk.GetComponent<MeshCollider>();
		if(mc != null)
		{
			mcBounds = mc.bounds;
			// The origin is moved for every probe; a probe counts as a hit only if the mesh lies
			// within 10000 units along +Z from z = 0.
			Ray ray = new Ray(Vector3.zero, Vector3.forward);
			RaycastHit hit;
			// The grid step is 3% of the collider size: a collider 10 units wide is probed every
			// 0.3 units, about 34 columns per row.
			float pointCustomWidth = (mcBounds.max.x - mcBounds.min.x) * ChunkPoint.pointSize.x;
			float pointCustomHeight = (mcBounds.max.y - mcBounds.min.y) * ChunkPoint.pointSize.y;
			float firstX = 0.0f;
			float lastX = 0.0f;
			float pointX = 0.0f;
			float pointY = 0.0f;
			bool firstPointBooked = false;
			for(pointY = mcBounds.min.y; pointY < mcBounds.max.y; pointY += pointCustomHeight)
			{
				for(pointX = mcBounds.min.x; pointX < mcBounds.max.x; pointX += pointCustomWidth)
				{
					ray.origin = new Vector3(pointX, pointY, 0.0f);
					if(mc.Raycast(ray, out hit, 10000.0f))
					{
						if(!firstPointBooked)
						{
							firstX = pointX;
							lastX = pointX;
							firstPointBooked = true;
						}
					}
					else
					{
						// A run of hits on a row ends at the first miss, or at the row's last hit.
						if(firstPointBooked)
						{
							// The previous probe was the last hit, so the run ends one step back.
							lastX = pointX - pointCustomWidth;
							firstPointBooked = false;
							GeneratePoints(firstX, lastX, pointY);
						}
					}
				}
				// pointX has already stepped past max.x here, so one step back is the last probed
				// x on the row.
				if(firstPointBooked)
				{
					lastX = pointX - pointCustomWidth;
					firstPointBooked = false;
					GeneratePoints(firstX, lastX, pointY);
				}
			}
		}
	}

	private void GeneratePoints(float xMin, float xMax, float y)
	{
		// Points are spaced by the absolute pointSize.x, not by the grid step. A run 0.6 units
		// wide yields about 0.6/0.03 = 20 points after truncation, and a single-hit run with xMax
		// equal to xMin still gets one point.
		int runPoints = (int)((xMax - xMin)/ChunkPoint.pointSize.x);
		if(runPoints < 1)
		{
			runPoints = 1;
		}
		for(int i=0; i<runPoints; ++i)
		{
			points.Add(new ChunkPoint(new Vector3(xMin + i * ChunkPoint.pointSize.x, y, mcBounds.center.z)));
		}
		// Set to the running total, so after Init every point counts as cleared.
		clearedPointsCounter = points.Count;
	}

	public void Paint(Vector3 worldPos, int curColor)
	{
		// The touch box is placed at the chunk's depth, so only x and y decide overlap.
		Bounds touchBounds = new Bounds(new Vector3(worldPos.x, worldPos.y, mcBounds.center.z), ChunkPoint.touchSize);
		if(!mcBounds.Intersects(touchBounds))
		{
			return;
		}

		// A new colour wipes all points first, so the ratio measures only the current colour.
		// Passing false clears isNeedShowEffect, which keeps OnChunkCleared from firing at this
		// full clear.
		if(lastColorIndex != curColor)
		{
			EraseAll(false);
			lastColorIndex = curColor;
		}

		foreach(ChunkPoint p in points)
		{
			if(p.bounds.Intersects(touchBounds))
			{
				if(!p.isPainted)
				{
					p.isPainted = true;
					paintedPointsCounter ++;
					clearedPointsCounter --;
				}
			}
		}
		// Strokes report true as isNeedAdditionalFill; PaintAll reports false.
		CalculatePercents(true);
	}

	public void PaintAll(bool showEffect)
	{
		foreach(ChunkPoint p in points)
		{
			p.isPainted = true;
		}
		// When showEffect is false, the 100% ratio below reaches the else-if branch with the flag
		// off, so no event is raised.
		isNeedShowEffect = showEffect;
		paintedPointsCounter = points.Count;
		clearedPointsCounter = 0;
		CalculatePercents(false);
	}

	public void Erase(Vector3 worldPos)
	{
		Bounds touchBounds = new Bounds(new Vector3(worldPos.x, worldPos.y, mcBounds.center.z), ChunkPoint.touchSize);
		if(!mcBounds.Intersects(touchBounds))
		{
			return;
		}
		
		foreach(ChunkPoint p in points)
		{
			if(p.bounds.Intersects(touchBounds))
			{
				if(p.isPainted)
				{
					p.isPainted = false;
					paintedPointsCounter --;
					clearedPointsCounter ++;
				}
			}
		}
		CalculatePercentsCleared(true);
	}

	public void EraseAll(bool showEffect)
	{
		foreach(ChunkPoint p in points){
			p.isPainted = false;
		}
		paintedPointsCounter = 0;
		clearedPointsCounter = points.Count;
		isNeedShowEffect = showEffect;
		CalculatePercentsCleared(false);
	}

	private void CalculatePercents(bool isNeedAdditionalFill)
	{
		// For example, 90 of 100 points gives 0.9 and fires the event once, while 89 gives 0.89
		// and re-arms the flag.
		float percent = (float)paintedPointsCounter / points.Count;

		if(percent < 0.9f)
		{
			isNeedShowEffect = true;
		}
		else if(isNeedShowEffect)
		{
			if(OnChunkFilled != null)
			{
				OnChunkFilled(chunk, isNeedAdditionalFill);
			}
			isNeedShowEffect = false;
		}
	}

	private void CalculatePercentsCleared(bool isNeedAdditionalFill)
	{
		// Mirrors CalculatePercents using the cleared counter and OnChunkCleared.
		float percent = (float)clearedPointsCounter / points.Count;
		
		if(percent < 0.9f)
		{
			isNeedShowEffect = true;
		}
		else if(isNeedShowEffect)
		{
			if(OnChunkCleared != null)
			{
				OnChunkCleared(chunk, isNeedAdditionalFill);
			}
			isNeedShowEffect = false;
		}
	}
}
