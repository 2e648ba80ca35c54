/*
 * Serializable tribe data that maps seed to level, and level to tentacler count, through LevelGap
 * ranges. levelGaps must be assigned before any lookup.
 */
using System;

[Serializable]
public class CellInformation {
	public enum Tribe
	{
		CHOLY,
		ASTRAL,
		FATTY,
		NUCLIA,
		MIVOLIA,
		RADDY,
		NEUTRALITY,
	}
	public Tribe tribe;
	public int maxSeed;
	public LevelGap[] levelGaps = null;
	public float transferRate = 1.0f;
	public int initSeed = 10;

	/// <summary>
	/// Bounds are inclusive and the last matching gap wins; no match gives 1. Example: gaps for 0
	/// to 9 and 10 to 29 put seed 15 at the second gap's level.
	/// </summary>
	public int getLevel(int seed)
	{
		int level = 1;
		foreach(LevelGap gap in levelGaps)
		{
			if(gap.underSeed <= seed && gap.upperSeed >= seed)
				level = gap.level;
		}

		return level;
	}

	/// <summary>
	/// Last gap with this level wins; none gives 0.
	/// </summary>
	public int getMaxTentaclerOfLevel(int level)
	{
		int n = 0;
		foreach(LevelGap gap in levelGaps)
		{
			if(gap.level == level)
				n = gap.numberOfTentacler;
		}

		return n;
	}

	public int getMaxTentaclerOfSeed(int seed)
	{
		return getMaxTentaclerOfLevel(getLevel(seed));
	}
}

[Serializable]
public class LevelGap
{
	public int level;
	public int numberOfTentacler;
	public int underSeed;
	public int upperSeed;
}
