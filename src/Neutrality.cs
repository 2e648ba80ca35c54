/*
 * Keeps per-tribe occupation seed totals for a neutral cell in a private list. The list has at
 * most one entry per tribe, since only addSeed adds entries and it reuses an existing one. Start
 * and PausibleUpdate are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class Neutrality : PausibleBehaviour {

    public CellInformation cellInformation;

    public int initSeed;
    public int occupySeed;

    private List<OccupySeed> occupies = new List<OccupySeed>();

    protected override void PausibleUpdate() {
    }

    private void Start() {	
	}
	
	/// <summary>
	/// Returns the first entry, in order of first contribution, whose seed reaches upperSeed, or
	/// null if none does.
	/// </summary>
	public OccupySeed getUpperSeed(int upperSeed) {
		OccupySeed retOccupySeed = null;
		foreach(OccupySeed occupySeed in occupies) {
			if(occupySeed.seed >= upperSeed) {
				retOccupySeed = occupySeed;
				break;
			}
		}
		return retOccupySeed;
	}
	
	/// <summary>
	/// A tribe's first contribution creates its entry, starting at zero.
	/// </summary>
	public void addSeed(int seed, CellInformation.Tribe tribe) {
		OccupySeed occupySeed = getOccupySeed(tribe);
		if(occupySeed == null) {
			occupySeed = new OccupySeed(tribe);
			occupies.Add(occupySeed);
		}
		
		occupySeed.seed += seed;
	}
	
	public OccupySeed getOccupySeed(CellInformation.Tribe tribe) {
		OccupySeed retOccupySeed = null;
		foreach(OccupySeed occupySeed in occupies) {
			if(occupySeed.tribe == tribe) {
				retOccupySeed = occupySeed;
				break;
			}
		}
		
		return retOccupySeed;
	}
}
