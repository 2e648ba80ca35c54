/*
 * Per-character tuning data: it maps a seed count to a level through levelGaps and a level to its
 * tentacle allowance, and it computes transfer and seed-up rates from fixed formulas.
 */
using UnityEngine;

[System.Serializable]
public class CharacterBasedInformation {
	public CellBase.Character character;
	public GameObject characterSpritePrefab;
	public Tentacler tentaclerPrefab;
	public LevelGap[] levelGaps;
	public float transferRate;
	public float seedUpRate;

	[System.Serializable]
	public class LevelGap {
		public int level;
		public int numberOfTentacler;
		public int underSeed;
		public int upperSeed;
	}

	/// <summary>
	/// Returns the level of the last gap whose inclusive range holds seed, or 1 when none does;
	/// where gaps overlap, the later one wins.
	/// </summary>
	public int getLevel(int seed) {
		int retLevel = 1;
		foreach (LevelGap levelGap in levelGaps) {
			if (levelGap.underSeed <= seed && levelGap.upperSeed >= seed) {
				retLevel = levelGap.level;
			}
		}

		return retLevel;
	}
	
	/// <summary>
	/// The last matching gap wins; the result is 0 when the level has no gap.
	/// </summary>
	public int getMaxTentaclerOfLevel(int level) {
		int retTentaclerNumber = 0;
		foreach (LevelGap levelGap in levelGaps) {
			if (levelGap.level == level) {
				retTentaclerNumber = levelGap.numberOfTentacler;
			}
		}
		
		return retTentaclerNumber;
	}

	public int getMaxTentaclerOfSeed(int seed) {
		return getMaxTentaclerOfLevel(getLevel(seed));
	}

	/// <summary>
	/// level is not used. Seed 10 gives 2.25 / 1.5 = 1.5, seed 90 gives about 0.41, and anything
	/// above 90 gets the floor of 0.4.
	/// </summary>
	public float GetTransferRate(int level, int seed) {
		if (seed > 90) {
			return 0.4f;
		}
		return 2.25f / (1f + 0.05f * seed);
	}

	/// <summary>
	/// Only usedTentacler matters: below 1 gives 2.9, then 3.1 and 3.3, and three or more give 3.6.
	/// </summary>
	public float GetSeedUpRate(int level, int seed, int usedTentacler) {
		if (usedTentacler < 1) {
			return 2.9f;
		}
		if (usedTentacler == 1) {
			return 3.1f;
		}
		if (usedTentacler == 2) {
			return 3.3f;
		}
		return 3.6f;
	}
}
