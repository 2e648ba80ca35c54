/*
 * Serializable data pairing a sprite with per-level attack and help strings and an explode string.
 */
using UnityEngine;

[System.Serializable]
public class LevelObject{
	public tk2dSprite Image;
	public string level1_attack;
	public string level2_attack;
	public string level3_attack;
	public string level1_help;
	public string level2_help;
	public string level3_help;
	public string explode;
}
