/*
 * Serializable per-cell settings: starting and maximum seed, an event interval and a king string.
 */
using System;

[Serializable]
public class CellBasedInformation
{
	public int initSeed = 1;                         // The beginning seed
	public int maxSeed = 99;
	public float eventInterval = -1f;
	public string king = String.Empty;

	public CellBasedInformation(int initSeed, int maxSeed)
	{
		this.initSeed = initSeed;
		this.maxSeed = maxSeed;
	}


}
