/*
 * A neutral cell that is taken over by seed sent into it. Incoming seed feeds the inherited occupy
 * record (tribe, character, power): matching contributions add to it, and others wear it down and
 * can flip ownership, which swaps the halo. Each change is shown through occupySeedObj. Once power
 * reaches the cell's seed, the GameBoard converts the cell to an active cell, and this happens
 * only once. The mouse, link and level hooks are empty here.
 */
using UnityEngine;
using System.Collections.Generic;

public class InactiveCell : CellBase {
    public GameObject occupySeedObj;

    public GameObject haloChlory;
    public GameObject haloFatty;
    public GameObject haloNuclia;
    public GameObject haloRaddy;
    public GameObject haloMivoLia;
    private GameObject haloPrefab;

    private GameObject haloObj;
    
    private bool isOccuping = false;

    public override void Initialize() {
    }

    protected override void invalidate() {
    }

    private void OnLevelChangeCell() {
    }

    /// <summary>
    /// The occupying power goes to every OnOccupySeedChange handler on occupySeedObj, such as
    /// InActiveCellOccupy.
    /// </summary>
    private void invalidateOccupyState() {
        occupySeedObj.SendMessage("OnOccupySeedChange", (int)occupy.power);
    }

    /// <summary>
    /// Example: seed 10 and power 10 count as occupied.
    /// </summary>
    protected override bool isOccupied() {
	    if(occupy.power >= seed) {
		    return true;
	    } else {
		    return false;
	    }
    }

    protected override void occupied(Tribe tribe, Character character, int marginPower, IAIBase newAI, float eventInterval) {
        gameBoard.ChangeToActiveCell(this, tribe, character, marginPower, newAI, eventInterval);
    }
   
    protected override void mouseDown(Vector3 mousePos) {
    }

	protected override void mouseMove(Vector3 mousePos) {
    }

	protected override void mouseUp(Vector3 mousePos) {
    }
    
    public override int GetSeed() {
        return cellInformation.initSeed;
    }
    
    /// <summary>
    /// Power is applied and displayed before the threshold test, and isOccuping stops the
    /// conversion from firing again on later seed.
    /// </summary>
    public override void AddSeed(int plusSeed, Tribe tribe, Character character, IAIBase newAI, float eventInterval) {
	    AddOccupyPower(tribe, character, plusSeed);
	    
	    invalidateOccupyState();
	    
	    if(isOccupied() && !isOccuping) {
	   		isOccuping = true;
		    // The surplus carries over: seed 10 reached with power 13 passes on 3.
		    int marginPower = occupy.power - seed;
		    occupied(occupy.tribe, occupy.character, marginPower, newAI, eventInterval);
	    }
    }

    public override int getTotalSeed() {
        return seed;
    }

    /// <summary>
    /// Example: CHLORY holds 3 and FATTY sends 5, so 3 - 5 = -2 and FATTY takes over with power 2
    /// and its halo.
    /// </summary>
    protected override void AddOccupyPower(Tribe tribe, Character character, int power) {
        if (occupy.tribe == tribe && occupy.character == character) {
            occupy.power += power;
        } else {
            if (occupy.power >= 0) {
                occupy.power -= power;
            }

            if (occupy.power < 0) {
                occupy.tribe = tribe;
                occupy.character = character;
                occupy.power = Mathf.Abs(occupy.power);
                instantiateHalo(tribe);
            }
        }
    }

    private GameObject getPrefabOfHalo(Tribe tribe) {
	    if(tribe == Tribe.CHLORY) {
		    return haloChlory;
	    } else if(tribe == Tribe.FATTY) {
		    return haloFatty;
	    } else if(tribe == Tribe.NUCLIA) {
		    return haloNuclia;
	    } else if(tribe == Tribe.MIVOLIA) {
		    return haloMivoLia;
	    } else if(tribe == Tribe.RADDY) {
		    return haloRaddy;
	    } else {
	    	return null;
    	}
   }

    /// <summary>
    /// The old halo is destroyed before the lookup, so a tribe with no halo prefab leaves the cell
    /// with none.
    /// </summary>
    private void instantiateHalo(Tribe tribe) {
	    if (haloObj != null) {
		    Destroy(haloObj.gameObject);
	    }

        haloPrefab = getPrefabOfHalo(tribe);
	    if (haloPrefab != null) {
		    haloObj = (GameObject)Instantiate(haloPrefab);
	
		    haloObj.transform.parent = transform;
		    // The halo sits 0.01 along z from the cell's centre in local space.
		    haloObj.transform.localPosition = new Vector3(0, 0, 0.01f);
	    }
    }

    private void invalidateOccupySeed() {
    }

    protected override void OnUnlinked(GameObject obj) {
    }
    
    /// <summary>
    /// aParam holds the sending Tentacler and a boxed int seed. The seed is credited to the
    /// tentacle's parent cell, which needs a CellAI, and that AI and the cell's event interval are
    /// passed on for use if this cell converts.
    /// </summary>
    public override void OnInjectSeed(object[] aParam) {
        Tentacler tentacler = (Tentacler)aParam[0];
        int seed = (int)aParam[1];

        ActiveCell parentCell = tentacler.parentCell;
        CellAI cellAI = parentCell.gameObject.GetComponent<CellAI>();

        AddSeed(seed, parentCell.tribe, parentCell.character, cellAI.ai, parentCell.cellInformation.eventInterval);
    }
    
    /// <summary>
    /// Each tentacle aimed at this cell is moved to the link point facing its parent cell's centre,
    /// which keeps it attached as the cell moves.
    /// </summary>
    private void OnTranslate(Vector3 centerPos) {
        this.centerPos = centerPos;
        List<Tentacler> tentaclers = gameBoard.GetTentaclersTargetTo(this);
        foreach (Tentacler tentacler in tentaclers) {
            tentacler.SendMessage("OnTranslateTarget", linkHole.GetLinkPoint(tentacler.parentCell.GetCenterPoint()));
        }
    }

    public CellBase parent() {
        return this;
    }
}
