/*
 * Gives a cell's AI a turn at fixed intervals and supplies the board queries it needs. Each
 * PausibleUpdate adds the frame time, and once the sum reaches timeRate it calls ai.GoAI with the
 * owning ActiveCell and this component. The AI then works through the helpers here. They read the
 * GameBoard found by tag in Awake to list cells by tribe, filter cells and tentaclers, sort, and
 * measure distance and risk. They also issue link and return orders. SortDistance hands its pivot
 * to the comparison through the sortPivot field, so the pivot must be set immediately before
 * sorting.
 */
using UnityEngine;
using System.Collections.Generic;

public class CellAI : PausibleBehaviour {

	GameBoard board;
	ActiveCell thisCell;
	/// <summary>
	/// Seconds counted toward the next AI turn; Start can make it negative.
	/// </summary>
	float timeSum;
	/// <summary>
	/// Seconds between AI turns; zero or below means GoAI is never called.
	/// </summary>
	public float timeRate = 5f;
	public IAIBase ai;
	/// <summary>
	/// Pivot read by compareDistance; a Comparison delegate only receives the two cells, so
	/// SortDistance stores it here first.
	/// </summary>
	private CellBase sortPivot;
	
	void Awake()
	{
		board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		thisCell = gameObject.GetComponent<ActiveCell>();
	}

	void Start () {
		// Random offset staggers the first turn: with timeRate 5 the first GoAI comes between 2.5
		// and 7.5 seconds in.
		timeSum = Random.Range(-timeRate/2f, timeRate/2f);
	}
	
	protected override void PausibleUpdate ()
	{
		if(ai != null && timeRate > 0)
		{
			timeSum += Time.deltaTime;
			if(timeSum >= timeRate)
			{
				// Subtracting instead of zeroing carries leftover time forward, so turns average
				// one per timeRate, but a long frame still gives at most one turn.
				timeSum -= timeRate;
				ai.GoAI(thisCell, this);
			}
		}
	}

	public List<CellBase> GetAllCells()
	{
		return board.GetAllCells();
	}

	/// <summary>
	/// Keeps every cell whose tribe differs from the board's controllable tribe, neutral cells
	/// included.
	/// </summary>
	public List<CellBase> GetAllCellsWithoutControllable()
	{
		List<CellBase> cells = board.GetAllCells();
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase cell in cells)
		{
			if(cell.tribe != board.ControllableTribe)
				result.Add(cell);
		}

		return result;
	}

	public List<CellBase> GetAllControllableCells()
	{
		List<CellBase> cells = board.GetAllCells();
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase cell in cells)
		{
			if(cell.tribe == board.ControllableTribe)
				result.Add(cell);
		}
		
		return result;
	}

	/// <summary>
	/// Same-tribe cells other than cell itself, compared by game object rather than by component.
	/// </summary>
	public List<CellBase> GetAllAlly(CellBase cell)
	{
		List<CellBase> cells = board.GetAllCells();
		List<CellBase> result = new List<CellBase>();

		foreach(CellBase candidate in cells)
		{
			// the board's cell list may contain null
			if(candidate != null && candidate.tribe == cell.tribe && candidate.gameObject != cell.gameObject)
			{
				result.Add(candidate);
			}
		}

		return result;
	}

	/// <summary>
	/// Cells of another tribe that are not neutral; GetAllNeuCells gives the neutral ones.
	/// </summary>
	public List<CellBase> GetAllEnemyCells(CellBase thisCell)
	{
		List<CellBase> cells = board.GetAllCells();
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase cell in cells)
		{
			if(cell.tribe != thisCell.tribe && cell.tribe != CellBase.Tribe.NEUTRALITY)
				result.Add(cell);
		}
		return result;
	}

	public List<CellBase> GetAllNeuCells()
	{
		List<CellBase> cells = board.GetAllCells();
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase cell in cells)
		{
			if(cell.tribe == CellBase.Tribe.NEUTRALITY)
				result.Add(cell);
		}
		return result;
	}

	public List<Tentacler> GetAllTargetTo(CellBase cell)
	{
		return board.GetTentaclersTargetTo(cell);
	}

	/// <summary>
	/// Returns null, not an empty list, for a cell that is not an ActiveCell. Tentaclers in state
	/// NONE and targets that are not cells are skipped.
	/// </summary>
	public List<CellBase> GetAllTargets(CellBase cell)
	{
		List<CellBase> targets = new List<CellBase>();
		List<Tentacler> tentaclers = this.GetAllTentaclers(cell);
		if(tentaclers != null) {
			foreach(Tentacler t in tentaclers)
			{
				if(t.state != Tentacler.State.NONE && t.targetLinkHole != null && t.targetLinkHole is CellBase)
				{
					targets.Add(t.targetLinkHole as CellBase);
				}
			}
			return targets;
		}
		else	return null;

	}

	public List<Tentacler> GetAllTentaclers(CellBase cell)
	{
		if(cell is ActiveCell)
			return (cell as ActiveCell).tentaclerList;
		else
			return null;
	}

	/// <summary>
	/// Keeps cells whose line from this component's position to the cell's link point hits no
	/// collider in the given layer mask; the ray length stops at the link point, so colliders
	/// beyond the target do not count.
	/// </summary>
	public List<CellBase> FilterReachable(List<CellBase> cells)
	{
		List<CellBase> result = new List<CellBase>();
		Vector3 origin = this.transform.position;
		foreach(CellBase cell in cells)
		{
			Vector3 linkPoint = cell.GetLinkPoint(origin);
			Ray ray = new Ray(origin, linkPoint-origin);
			RaycastHit hit = new RaycastHit();
			float dist = Vector3.Distance(origin, linkPoint);

			if(!Physics.Raycast(ray, out hit, dist, 262144))
				result.Add(cell);
		}
		return result;
	}
	
	/// <summary>
	/// Same line-of-sight test from this component's position, but the distance limit is measured
	/// from fromCell's position by GetDistance.
	/// </summary>
	public List<CellBase> FilterReachable(CellBase fromCell, List<CellBase> cells, float distance)
	{
		List<CellBase> result = new List<CellBase>();
		Vector3 origin = this.transform.position;
		foreach(CellBase cell in cells)
		{
			Vector3 linkPoint = cell.GetLinkPoint(origin);
			Ray ray = new Ray(origin, linkPoint-origin);
			RaycastHit hit = new RaycastHit();
			float dist = Vector3.Distance(origin, linkPoint);

			if(!Physics.Raycast(ray, out hit, dist, 262144) && this.GetDistance(fromCell, cell) <= distance)
				result.Add(cell);

		}
		return result;
	}

	public List<CellBase> FilterInDistance(CellBase fromCell, List<CellBase> cells, float distance)
	{
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase cell in cells)
		{
			// Inclusive limit; a null fromCell gives 10000, so nothing passes unless distance is
			// at least that.
			if(this.GetDistance(fromCell, cell) <= distance)
				result.Add(cell);
		}
		return result;
	}
	
	/// <summary>
	/// Supply tentaclers: the target is a cell of the parent's own tribe.
	/// </summary>
	public List<Tentacler> FilterSupply(List<Tentacler> tentaclers)
	{
		List<Tentacler> result = new List<Tentacler>();
		foreach(Tentacler t in tentaclers)
		{
			if(t.targetLinkHole != null && t.targetLinkHole is CellBase && t.parentCell.tribe == (t.targetLinkHole as CellBase).tribe)
				result.Add(t);
		}
		return result;
	}

	/// <summary>
	/// Attack tentaclers: the target is a cell of any other tribe, neutral included.
	/// </summary>
	public List<Tentacler> FilterAttack(List<Tentacler> tentaclers)
	{
		List<Tentacler> result = new List<Tentacler>();
		foreach(Tentacler t in tentaclers)
		{
			if(t.targetLinkHole != null && t.targetLinkHole is CellBase && t.parentCell.tribe != (t.targetLinkHole as CellBase).tribe)
				result.Add(t);
		}
		return result;
	}

	/// <summary>
	/// Returns a count, not a list, of tentaclers whose target cell is not CHLORY; the parent's
	/// tribe plays no part.
	/// </summary>
	public int FilterChloryAttack(List<Tentacler> tentaclers)
	{
		int result = 0;
		foreach(Tentacler t in tentaclers)
		{
			if(t.targetLinkHole != null && t.targetLinkHole is CellBase && (t.targetLinkHole as CellBase).tribe != CellBase.Tribe.CHLORY)
				result++;
		}
		return result;
	}

	/// <summary>
	/// Like FilterAttack, but the target must be an ActiveCell and the target and parent pair must
	/// not already be registered with the board.
	/// </summary>
	public List<Tentacler> FilterOnlyAttack(List<Tentacler> tentaclers)
	{
		List<Tentacler> result = new List<Tentacler>();
		foreach(Tentacler t in tentaclers)
		{
			if(t.targetLinkHole != null && t.targetLinkHole is ActiveCell && !board.isRegistedTarget(t.targetLinkHole as ActiveCell, t.parentCell) && t.parentCell.tribe != (t.targetLinkHole as CellBase).tribe)
				result.Add(t);
		}
		return result;
	}

	public List<Tentacler> FilterExceptTribe(List<Tentacler> tentaclers, CellBase.Tribe tribe)
	{
		List<Tentacler> result = new List<Tentacler>();
		foreach(Tentacler t in tentaclers)
		{
			if(t.parentCell.tribe != tribe)
				result.Add(t);
		}
		return result;
	}

	public List<CellBase> FilterExceptTribe(List<CellBase> cells, CellBase.Tribe tribe)
	{
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase c in cells)
		{
			if(c.tribe != tribe)
				result.Add(c);
		}
		return result;
	}

	/// <summary>
	/// Null and non-cell targets fail the type test and are dropped.
	/// </summary>
	public List<Tentacler> FilterTargetTribe(List<Tentacler> tentaclers, CellBase.Tribe tribe)
	{
		List<Tentacler> result = new List<Tentacler>();
		foreach(Tentacler t in tentaclers)
		{
			LinkHole target = t.targetLinkHole;
			if(target is CellBase && (target as CellBase).tribe == tribe)
				result.Add(t);
		}
		return result;
	}
	
	public void SortDistance(CellBase pivot, List<CellBase> cells)
	{
		sortPivot = pivot;
		cells.Sort(new System.Comparison<CellBase>(compareDistance));
	}
	
	public void SortSeed(List<CellBase> cells)
	{
		cells.Sort(new System.Comparison<CellBase>(compareSeed));
	}

	/// <summary>
	/// Sorts by ascending risk; isReverse puts the highest risk first.
	/// </summary>
	public void SortRisk(List<CellBase> cells, bool isReverse)
	{
		cells.Sort(new System.Comparison<CellBase>(compareRisk));
		if(isReverse)
			cells.Reverse();
	}

	public CellBase GetParent(Tentacler tentacler)
	{
		return tentacler.parentCell;
	}

	public int GetSeed(CellBase cell)
	{
		return cell.seed;
	}

	public int GetTotalSeed(CellBase cell)
	{
		return cell.getTotalSeed();
	}

	public Tentacler GetAvailableTentacler(CellBase cell)
	{
		if(cell is ActiveCell)
			return (cell as ActiveCell).GetAvailableTentacler();
		else
			return null;
	}

	/// <summary>
	/// A tentacler is available only in state NONE. A cell that is not an ActiveCell gives 0.
	/// </summary>
	public int GetAvaliableTentaclerCount(CellBase cell)
	{
		int count = 0;
		if(cell is ActiveCell)
		{
			ActiveCell ac = cell as ActiveCell;
			foreach(var t in ac.tentaclerList)
			{
				if(t.state == Tentacler.State.NONE)
					count++;
			}
		}
		return count;
	}

	public Tentacler.State GetTentaclerState(Tentacler tentacler)
	{
		return tentacler.state;
	}

	/// <summary>
	/// Planar distance over x and y only; z is ignored. A missing cell gives 10000, which sorts it
	/// last in SortDistance.
	/// </summary>
	public float GetDistance(CellBase cell1, CellBase cell2)
	{
		if(cell1 != null && cell2 != null)
		{
			Vector3 diff = cell1.transform.position - cell2.transform.position;
			return Mathf.Sqrt(diff.x*diff.x + diff.y*diff.y);
		}
		else
			return 10000;
	}

	/// <summary>
	/// Asks the first tentacler's information for the seed distance at this cell's level and seed;
	/// 0 for a non-ActiveCell or one with no tentaclers.
	/// </summary>
	public float GetSeedDistance(CellBase cell)
	{
		if(cell is ActiveCell && cell != null)
		{
			ActiveCell ac = cell as ActiveCell;
			if(ac.tentaclerList.Count > 0)
				return ac.tentaclerList[0].information.GetSeedDistance(ac.level,ac.seed);
		}
		return 0;
	}

	public CellBase GetRandom(List<CellBase> cells)
	{
		// Integer Random.Range excludes its upper bound, so the index runs 0 to Count-1.
		if(cells.Count > 0)
			return cells[Random.Range(0, cells.Count)];
		else
			return null;
	}

	public float GetTentaclerDistance(Tentacler tentacler)
	{
		// Only LINKED and LOCKED tentaclers report their LEFT segment's distance; other states
		// give 0.
		if(tentacler.state == Tentacler.State.LINKED || tentacler.state == Tentacler.State.LOCKED)
			return tentacler.tentaclers[Tentacler.LEFT].distance;
		else
			return 0;
	}

	/// <summary>
	/// Keeps the order of cells1 and any duplicates in it; each element is looked up in cells2 with
	/// Contains.
	/// </summary>
	public List<CellBase> Difference(List<CellBase> cells1, List<CellBase> cells2)
	{
		List<CellBase> result = new List<CellBase>();
		foreach(CellBase c1 in cells1)
		{
			if(!cells2.Contains(c1))
				result.Add(c1);
		}
		return result;
	}

	public CellBase GetTargetCell(Tentacler tentacler)
	{
		if(tentacler.targetLinkHole is CellBase)
			return tentacler.targetLinkHole as CellBase;
		else
			return null;
	}

	/// <summary>
	/// First tentacler whose target is the same game object as toCell; null if none, or if fromCell
	/// is not an ActiveCell.
	/// </summary>
	public Tentacler GetTentacler(CellBase fromCell, CellBase toCell)
	{
		if(fromCell  is ActiveCell)
		{
			ActiveCell ac = fromCell as ActiveCell;
			foreach(Tentacler t in ac.tentaclerList)
			{
				if(t.targetLinkHole != null && t.targetLinkHole.gameObject == toCell.gameObject)
					return t;
			}
		}
		return null;
	}

	/// <summary>
	/// The link request goes through the tentacler's parent cell, so the tentacler only decides
	/// which cell attempts the link.
	/// </summary>
	public void SetTarget(Tentacler tentacler, CellBase cell)
	{
		if(tentacler != null)
			tentacler.parentCell.TryLinkTo(cell);
	}

	public void SetTarget(CellBase cell, CellBase target)
	{
		if(cell is ActiveCell)
			(cell as ActiveCell).TryLinkTo(target);
	}

	public void SetReturn(Tentacler tentacler)
	{
		if(tentacler != null)
			tentacler.SetReturning();
	}

	/// <summary>
	/// Null entries and tentaclers in state NONE are skipped.
	/// </summary>
	public void SetReturn(List<Tentacler> tentaclers)
	{
		foreach(Tentacler t in tentaclers)
		{
			if(t != null && t.state != Tentacler.State.NONE)
				t.SetReturning();
		}
	}

	/// <summary>
	/// Only a LINKED tentacler is cut at the given distance; any other state makes it return
	/// instead.
	/// </summary>
	public void CutDistance(Tentacler tentacler, float distance)
	{
		if(tentacler.state == Tentacler.State.LINKED)
			tentacler.CutTentacler(distance);
		else
			tentacler.SetReturning();
	}

	/// <summary>
	/// Gives one parent per tentacler, so a cell appears once for each of its tentaclers.
	/// </summary>
	public List<CellBase> TentaclersToCells(List<Tentacler> tentaclers)
	{
		List<CellBase> result = new List<CellBase>();
		foreach(Tentacler t in tentaclers)
		{
			result.Add(this.GetParent(t));
		}
		return result;
	}
	
	public List<CellBase> TentaclersToTargetCells(List<Tentacler> tentaclers)
	{
		List<CellBase> result = new List<CellBase>();
		foreach(Tentacler t in tentaclers)
		{
			if(t.targetLinkHole != null && t.targetLinkHole is CellBase)
				result.Add(t.targetLinkHole as CellBase);
		}
		return result;
	}

	/// <summary>
	/// Risk rises with unregistered attackers and falls with supplying tentaclers and with seed.
	/// Example: seed 40, three attackers and one supplier give 3 - 1 - 40/20 = 0. The 20f keeps the
	/// division in floating point.
	/// </summary>
	public float GetRisk(CellBase cell)
	{
		int seed = GetSeed(cell);
		List<Tentacler> allTentaclers = GetAllTargetTo(cell);
		int supplyCount = FilterSupply(allTentaclers).Count;
		int attackCount = FilterOnlyAttack(allTentaclers).Count;
		return attackCount-supplyCount-seed/20f;
	}

	#region Comparison for sorting

	/// <summary>
	/// Returns -1, 0 or 1 explicitly rather than a difference of floats, which an int cannot hold.
	/// </summary>
	private int compareDistance(CellBase c1, CellBase c2)
	{
		float d1 = this.GetDistance(sortPivot, c1);
		float d2 = this.GetDistance(sortPivot, c2);
		if(d1 == d2)	return 0;
		else return (d1 < d2) ? -1 : 1;
	}

	private int compareSeed(CellBase c1, CellBase c2)
	{
		float seed1 = this.GetTotalSeed(c1);
		float seed2 = this.GetTotalSeed(c2);
		if(seed1 == seed2)	return 0;
		else return (seed1 < seed2) ? -1 : 1;
	}

	private int compareRisk(CellBase c1, CellBase c2)
	{
		float risk1 = this.GetRisk(c1);
		float risk2 = this.GetRisk(c2);
		if(risk1 == risk2)	return 0;
		else return (risk1 < risk2) ? -1 : 1;
	}

	#endregion
}
