/*
 * Serializable record pairing an item type and index with a sprite prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemData
{
	public Item.Type type = Item.Type.SEED_MINUS;

	public int index;

	public GameObject spritePrefab;
}
