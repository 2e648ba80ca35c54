/*
 * Runs a cell owned by a tribe. The cell grows seed over time, owns a pool of Tentacler objects
 * and links them to other cells' LinkHoles. Each update advances three timers: seed growth, which
 * depends on how many tentaclers are busy; seed transfer through every linked or locked tentacler;
 * and an optional timed event. Dragging from the cell draws a guide line, and releasing the mouse
 * links a free tentacler to the LinkHole under the cursor. Seed arriving from another tribe is
 * subtracted, and when it drives seed to zero or below the board converts the cell through
 * occupied.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveCell : CellBase {

	/// <summary>
	/// Holds every tentacler this cell created, including ones flagged isDestory; this class never
	/// removes entries.
	/// </summary>
	public List<Tentacler> tentaclerList = new List<Tentacler>();
	private float transferTimeSum = 0;
    public float seedUpMuliplyer = 1;
    public float seedUpTimeSum = 0;

	public bool onDrawGuide = false;
    public float eventTimeSum;

	private bool isOccuping = false;

	private PoolManagerCustom pool;

	public AudioClip soundTentaclerExtraction;

    

    public override void Initialize() {
        allocateTentacler();
    }
    protected override void PausibleUpdate() {
        base.PausibleUpdate();
        seedUpTimeSum += Time.deltaTime;

        int busyCount = 0;
        foreach (Tentacler tentacler in tentaclerList) {
            if (tentacler.state != Tentacler.State.NONE) {
                busyCount++;
            }
        }
        // Every tentacler not in NONE counts as busy. The value returned is compared against
        // elapsed time, so it acts as the interval in seconds per seed.
        float rate = characterInformation.GetSeedUpRate(level, seed, busyCount);
        
        // Subtracting instead of zeroing keeps leftover time. Interval 2 with multiplier 1.5 gives
        // one seed every 3 seconds, and a sum of 3.4 leaves 0.4. At most one seed is added per
        // frame.
        if (seedUpTimeSum > rate * seedUpMuliplyer){
            seedUpTimeSum -= rate * seedUpMuliplyer;
            seed += 1;

            
        }
        
		
		transferTimeSum += Time.deltaTime;
		if (transferTimeSum > characterInformation.GetTransferRate(level,seed)) {
			transferTimeSum -= characterInformation.GetTransferRate(level,seed);

			foreach (Tentacler tentacler in tentaclerList) {
				// Seed is rechecked before each tentacler, so transfers within one tick stop once
				// seed is no longer positive.
				if(seed > 0){
					if (tentacler.state == Tentacler.State.LINKED || tentacler.state == Tentacler.State.LOCKED) {
						tentacler.transferSeed();
					}
				}
			}
		}

        // Timed events run only when the interval is positive. DontRequireReceiver lets the
        // message go out even when no component handles OnTimeEvent.
        if (cellInformation.eventInterval > 0) {
            eventTimeSum += Time.deltaTime;
            if (cellInformation.eventInterval <= eventTimeSum) {
                eventTimeSum -= cellInformation.eventInterval;
                this.gameObject.SendMessage("OnTimeEvent", SendMessageOptions.DontRequireReceiver);
            }
        }
	}
    protected override void invalidate() {
    }
	/// <summary>
	/// A cell counts as taken once its seed reaches zero or below.
	/// </summary>
	protected override bool isOccupied() {
        if (seed <= 0)
            return true;
        else return false;
	}

	protected override void occupied(Tribe tribe, Character character, int marginPower, IAIBase newAI, float eventInterval) {	
			gameBoard.ChangeToActiveCell(this, tribe, character, marginPower, newAI, eventInterval);
	}
	//***** 연결선
	protected override void mouseDown(Vector3 mousePos){
	}
	
	protected override void mouseMove(Vector3 mousePos){
		// Only the tribe the board lets the user control may draw or drop links, or any tribe when
		// that is ALL.
		if(tribe == gameBoard.ControllableTribe || gameBoard.ControllableTribe == Tribe.ALL){
			gameBoard.DrawGuideLine(mouseDragLine);
			onDrawGuide = true;
		}
	}
	
	protected override void mouseUp(Vector3 mousePos){
		if(tribe == gameBoard.ControllableTribe || gameBoard.ControllableTribe == Tribe.ALL){			
			gameBoard.RemoveGuideLine();
			onDrawGuide = false;
			
			// The ray runs straight along +Z from the release point and hits only colliders on
			// layer 24 (mask 1 << 24). A hit object without a LinkHole component is ignored.
			Ray ray = new Ray(mousePos, Vector3.forward);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << 24)) {
				GameObject obj = hit.collider.gameObject;
				LinkHole linkHole = obj.GetComponent<LinkHole>();
				if(linkHole != null){
					TryLinkTo(linkHole);
				}
			}
		}
	}
	
	private void MovingGuideline(){
	}
	
	public override int GetSeed() {
		return seed;
	}

	/// <summary>
	/// Adds the seed held by the cell to the seed each tentacler has deposited.
	/// </summary>
	public override int getTotalSeed() {
		int seedTotal = seed;
		foreach (Tentacler t in tentaclerList) {
			seedTotal += t.depositedSeed;
		}		
		return seedTotal;
	}
	protected override void AddOccupyPower(Tribe tribe, Character character, int power) {
	}
	
	public void TryLinkTo(LinkHole targetLinkHole) {
        // A null target, or the cell's own LinkHole, is refused.
        if (targetLinkHole == null || targetLinkHole.gameObject == this.gameObject) return;
		Tentacler tentacler = GetAvailableTentacler();
        // Linking needs an idle tentacler and no tentacler already aimed at the same hole. The
        // board registers the target before the tentacler is sent out, and the sound plays only
        // when a clip is assigned.
        if (tentacler != null && !isDuplicateTarget(targetLinkHole)) {
            gameBoard.RegistTarget(this, targetLinkHole);
			tentacler.SetTarget(targetLinkHole);
			
			if ( soundTentaclerExtraction != null ){
				AudioManager.instance.PlayEffect( soundTentaclerExtraction );
            }
			
        }
	}
	private bool isDuplicateTarget(LinkHole targetLinkHole) {
		foreach (Tentacler tentacler in tentaclerList) {
			if (tentacler.targetLinkHole == targetLinkHole)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first tentacler in list order whose state is NONE, or null when all are busy.
	/// </summary>
	public Tentacler GetAvailableTentacler() {
		foreach (Tentacler tentacler in tentaclerList) {
            if (tentacler.state == Tentacler.State.NONE) {
				return tentacler;
            }
		}
        return null;
	}
    public int GetAvailableTentaclerCount()
    {
        int count=0;
        foreach (Tentacler tentacler in tentaclerList)
        {
            if (tentacler.state == Tentacler.State.NONE)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Counts tentaclers not flagged isDestory, whatever their state.
    /// </summary>
    private int GetEnabledTentaclerCount() {
        int count=0;
        foreach (Tentacler tentacler in tentaclerList)
        {
            if (!tentacler.isDestory)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Brings the number of unflagged tentaclers to the level maximum. Growing creates new ones.
    /// Shrinking flags one tentacler per pass, preferring the first idle one; if none is idle it
    /// flags the last busy one in list order and sends it returning. With max 2 and LINKED, LINKED,
    /// NONE, the NONE one is flagged; with three LINKED, the third is flagged and returned.
    /// </summary>
    private void allocateTentacler()
    {

        int maxcount = characterInformation.getMaxTentaclerOfLevel(level);
        int enabledcount = GetEnabledTentaclerCount();
        if (enabledcount< maxcount)
        {
            while (enabledcount < maxcount) {
                tentaclerList.Add(createTentacler());
                enabledcount++;
            }
        }
        else if(enabledcount>maxcount)
        {
            while (enabledcount > maxcount) {
            Tentacler tobedestroyed = null;
                foreach (Tentacler tentacler in tentaclerList) {
                    if (tentacler.state == Tentacler.State.NONE && !tentacler.isDestory){
                        tobedestroyed = tentacler;
                        break;
                    }
                    else if(!tentacler.isDestory)
                    {
                        tobedestroyed = tentacler;
                    }
                }
                if (tobedestroyed != null)
                {
                    tobedestroyed.isDestory = true;
                    if (tobedestroyed.state != Tentacler.State.NONE)
                    {
                        tobedestroyed.SetReturning();                       

                    }
                    enabledcount--;
                    
                }
                else {
                    // With no candidate left, leaving here stops the loop from spinning forever.
                    break;                   
                }
            }
        }

    }
    
	// Add Seed
	public override void AddSeed(int plusSeed, Tribe tribe, CellBase.Character character, IAIBase newAI, float eventInterval) {
		// Seed from the same tribe reinforces the cell; seed from any other tribe is subtracted.
		if (tribe == this.tribe) {
				seed += plusSeed;
		}else{		
				seed -= plusSeed;
				
            // isOccuping makes the takeover fire once. Seed 3 hit by 5 gives -2, so occupied is
            // called with margin 2, and later enemy hits while the flag is set do not call it
            // again.
            if (isOccupied() && !isOccuping) {
				isOccuping = true;
				occupied(tribe, character, Mathf.Abs(seed), newAI, eventInterval);
            }
        }
    }
    private bool existMarginTentaclers() {
		foreach (Tentacler tentacler in tentaclerList) {
			if (tentacler.state == Tentacler.State.LINKED || tentacler.state == Tentacler.State.LOCKED) return true;
		}
		return false;
	}
	/// <summary>
	/// Moves every tentacler, idle or busy, under another cell, both as its logical parent and in
	/// the transform hierarchy.
	/// </summary>
	public void ChangeTentaclersParent(ActiveCell cell) {
		foreach (Tentacler tentacler in tentaclerList) {
			tentacler.parentCell = cell;
			tentacler.transform.parent = cell.transform;
		}
	}
    /// <summary>
    /// Only tentaclers out in the field and not already returning are flagged and recalled; idle
    /// ones are left as they are.
    /// </summary>
    public void ReturnAllTentaclers()
    {
        foreach (Tentacler tentacler in tentaclerList)
        {
            if (tentacler.state != Tentacler.State.NONE && tentacler.state != Tentacler.State.RETURNING)
            {
                tentacler.isDestory = true;
                tentacler.SetReturning();
            }
        }
    }


    Tentacler createTentacler()
    {
        // The new tentacler sits at the cell's center, at the board's tentacler depth.
        Tentacler tentacler = (Tentacler)Instantiate(characterInformation.tentaclerPrefab);
		tentacler.transform.parent = this.transform;
		tentacler.transform.localPosition = new Vector3(0, 0, gameBoard.dataBank.tentaclerAxisZ);
        tentacler.parentCell = this;
        return tentacler;
    }
	// clon에 link 위치를 갱신해줌
	public void ChangeTarget(LinkHole preLinkHole, LinkHole postLinkHole){
		// Matching is by GameObject, so every tentacler aimed at the old hole is redirected to the
		// new one.
		foreach (Tentacler tentacler in tentaclerList) {
			if (tentacler.targetLinkHole != null && tentacler.targetLinkHole.gameObject == preLinkHole.gameObject) {
				tentacler.targetLinkHole = postLinkHole;
			}
		}
	}

	public void CutTentacler(Line2 line) {
		foreach (Tentacler tentacler in tentaclerList) {
			Vector2 contactPos = Vector2.zero;
			// Only tentaclers whose left segment crosses the cut line are cut. The value passed on
			// is the distance from that segment's start to the crossing point.
			if (line.Intersect(tentacler.tentaclers[Tentacler.LEFT].line, out contactPos)) {
				float ratio = new Line2(tentacler.tentaclers[Tentacler.LEFT].line.pos1, contactPos).Distance();
				tentacler.CutTentacler(ratio);
			}
		}
	}
	public void CutAllTentacler(){
		foreach (Tentacler tentacler in tentaclerList) {
			Vector2 contactPos = Vector2.zero;
			// No crossing is tested here. The distance is taken from the left segment's start to
			// the origin, and every tentacler is cut and then set returning.
			float ratio = new Line2(tentacler.tentaclers[Tentacler.LEFT].line.pos1, contactPos).Distance();
			tentacler.CutTentacler(ratio);
            tentacler.SetReturning();
		}
        
	}
	public Tentacler GetTentaclerTargetTo(LinkHole targetLinkHole) {
		foreach (Tentacler tentacler in tentaclerList) {
			if (tentacler.targetLinkHole == targetLinkHole)
				return tentacler;
		}		
		return null;
	}

    protected override void OnUnlinked(GameObject obj) {
		foreach (Tentacler tentacler in tentaclerList) {
            if (tentacler.targetLinkHole != null && tentacler.targetLinkHole.gameObject == obj)
            {
                // When the target's link is lost, a tentacler that is LOCKING or LOCKED drops back
                // to LINKING; other states are untouched.
                if (tentacler.state == Tentacler.State.LOCKED || tentacler.state == Tentacler.State.LOCKING)
                {
                    tentacler.state = Tentacler.State.LINKING;
                }
            }
		}
	}

    public override void OnInjectSeed(object[] aParam)
    {
        // aParam holds the sending Tentacler and the seed amount. The local seed shadows the
        // field, so AddSeed receives the injected amount. The sender's GameObject must carry a
        // CellAI component, because its ai is read without a check.
        Tentacler tentacler = (Tentacler)aParam[0];
        int seed = (int)aParam[1];
        ActiveCell senderCell= tentacler.parentCell;
        CellAI ai = senderCell.gameObject.GetComponent<CellAI>();
        AddSeed(seed,senderCell.tribe,senderCell.character,ai.ai, senderCell.cellInformation.eventInterval);

    }
	void OnTranslate(Vector3 centerPos){
		this.centerPos = centerPos;
        if (tentaclerList != null)
        {
            foreach (Tentacler tentacler in tentaclerList)
            {
                if (tentacler != null)
                {
                    tentacler.OnTranslate(centerPos);
                }
            }
            // Tentaclers of other cells that are aimed at this one are told the new link point,
            // computed from their own cell's center, so their ends follow the move.
            List<Tentacler> tentaclers = gameBoard.GetTentaclersTargetTo(this);
            foreach (Tentacler tentacler in tentaclers)
            {
                tentacler.SendMessage("OnTranslateTarget", linkHole.GetLinkPoint(tentacler.parentCell.GetCenterPoint()));
            }
        }
	}	
    void OnLevelChange(int level) {
        // Re-runs allocation so the tentacler count follows the new level's maximum.
        allocateTentacler();
    }
  
    
    public CellBase parent() {
        return this;
    }
}
