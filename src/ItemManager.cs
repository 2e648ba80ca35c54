/*
 * Coordinates item use on the game board. UseItem handles wall break, seed plus, seed minus and
 * change to chlory as targeted items: it stores the item as readyItem and gives each eligible wall
 * or cell an on-select buff. OnAddBuff then completes the use: it charges the cost, plays a sound,
 * resets the item frame and clears every pending highlight. Speed items skip the pending stage;
 * they charge and buff every matching cell at once. readyItem and readyObjs hold the single
 * pending selection shared by these methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : PausibleBehaviour
{
	public GameBoard board;

	public BuffCache buffCache;

	public GameObject[] frameList;

	public AudioClip soundSeedPlus;

	public AudioClip soundSeedMinus;

	public AudioClip soundSeedUp;

	public AudioClip soundSeeddown;

	public AudioClip soundToChlory;

	public AudioClip soundBreakWall;

	/// <summary>
	/// The item whose targets are currently offered; null when nothing is pending.
	/// </summary>
	private Item readyItem;

	/// <summary>
	/// Walls or cells holding the on-select buff for readyItem. Cleared when a use completes or is
	/// replaced.
	/// </summary>
	private List<GameObject> readyObjs = new List<GameObject>();

	/// <summary>
	/// Incremented on every UseItem call, including speed items and replaced selections.
	/// </summary>
	public int useItemCount;

	private void Awake()
	{
		this.board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		this.buffCache = GameObject.FindGameObjectWithTag("Cache").GetComponent<BuffCache>();
	}

	protected override void PausibleUpdate()
	{
	}

	/// <summary>
	/// Adds a cell only if it fits readyItem. For speed-up, the cell's character must equal the
	/// enum's default value. For seed minus or chlory, it must be neither that default nor
	/// NEUTRALITY. Any other item type, or no pending item, adds nothing.
	/// </summary>
	public void AddReadyObj(GameObject cell)
	{
		if (this.readyItem != null)
		{
			if (this.readyItem.type == Item.Type.SEED_SPEED_UP && cell.GetComponent<ActiveCell>().character == default(CellBase.Character))
			{
				this.readyObjs.Add(cell);
			}
			else if (this.readyItem.type == Item.Type.SEED_MINUS || this.readyItem.type == Item.Type.CHANGE_TO_CHLORY)
			{
				if (cell.GetComponent<ActiveCell>().character != default(CellBase.Character) && cell.GetComponent<ActiveCell>().character != CellBase.Character.NEUTRALITY)
				{
					this.readyObjs.Add(cell);
				}
			}
		}
	}

	private void UseItem(Item item)
	{
		// Any pending selection is torn down first, so only one item's targets are offered at a
		// time.
		if (this.readyItem != null)
		{
			foreach (GameObject readyObj in this.readyObjs)
			{
				if (readyObj != null)
				{
					readyObj.SendMessage("RemoveOnSelectBuff");
				}
			}
			this.CancelItem(this.readyItem.type);
			this.readyItem = null;
			this.readyObjs.Clear();
		}
		// Walls are collected unfiltered. A null wall is still added to readyObjs but is skipped
		// when the buff is sent.
		if (item.type == Item.Type.BREAK_WALL)
		{
			List<GameObject> allWalls = this.board.GetAllWalls();
			this.readyItem = item;
			Buff buff = this.buffCache.GetBuff(Buff.Type.BREAK_WALL);
			buff.item = item;
			buff.receiver = base.gameObject;
			foreach (GameObject wall in allWalls)
			{
				this.readyObjs.Add(wall);
				if (wall != null)
				{
					wall.SendMessage("AddOnSelectBuff", buff);
				}
			}
		}
		else if (item.type == Item.Type.SEED_PLUS || item.type == Item.Type.SEED_MINUS)
		{
			List<CellBase> allCells = this.board.GetAllCells();
			this.readyItem = item;
			foreach (CellBase cell in allCells)
			{
				if (cell != null)
				{
					// Seed plus targets the controllable tribe's cells. Seed minus targets every
					// other non-neutral tribe.
					if (item.type == Item.Type.SEED_PLUS && cell.tribe != CellBase.Tribe.NEUTRALITY && cell.tribe == this.board.ControllableTribe)
					{
						this.readyObjs.Add(cell.gameObject);
					}
					else if (item.type == Item.Type.SEED_MINUS && cell.tribe != CellBase.Tribe.NEUTRALITY && cell.tribe != this.board.ControllableTribe)
					{
						this.readyObjs.Add(cell.gameObject);
					}
				}
			}
			Buff buff = null;
			if (item.type == Item.Type.SEED_PLUS)
			{
				buff = this.buffCache.GetBuff(Buff.Type.SEED_PLUS);
			}
			else if (item.type == Item.Type.SEED_MINUS)
			{
				buff = this.buffCache.GetBuff(Buff.Type.SEED_MINUS);
			}
			if (buff != null)
			{
				buff.receiver = base.gameObject;
				buff.item = item;
			}
			foreach (GameObject readyObj in this.readyObjs)
			{
				if (readyObj != null)
				{
					readyObj.SendMessage("AddOnSelectBuff", buff);
				}
			}
		}
		else if (item.type == Item.Type.SEED_SPEED_UP || item.type == Item.Type.SEED_SPEED_DOWN)
		{
			// Speed items are charged at once and never set readyItem. AddReadyObj therefore adds
			// nothing for them.
			this.UseSunlight(item.index);
			List<CellBase> allCells = this.board.GetAllCells();
			if (item.type == Item.Type.SEED_SPEED_UP && this.soundSeedUp)
			{
				AudioManager.instance.PlayEffect(this.soundSeedUp);
			}
			if (item.type == Item.Type.SEED_SPEED_DOWN && this.soundSeeddown)
			{
				AudioManager.instance.PlayEffect(this.soundSeeddown);
			}
			foreach (CellBase cell in allCells)
			{
				if (cell != null)
				{
					// This broadcast sits inside the loop, so it runs once per non-null cell. Each
					// run only rearms the same ten-second timer on matching Item components.
					base.gameObject.BroadcastMessage("ResetFrameColorDelay", item);
					// Speed-down buffs each non-neutral opposing cell. Speed-up buffs each
					// controllable cell. A buff is fetched from the cache separately for each
					// cell.
					if (item.type == Item.Type.SEED_SPEED_DOWN && cell.tribe != this.board.ControllableTribe && cell.tribe != CellBase.Tribe.NEUTRALITY)
					{
						cell.SendMessage("AddBuff", this.buffCache.GetBuff(Buff.Type.SEED_SPEED_DOWN));
					}
					else if (item.type == Item.Type.SEED_SPEED_UP && cell.tribe == this.board.ControllableTribe && cell.tribe != CellBase.Tribe.NEUTRALITY)
					{
						cell.SendMessage("AddBuff", this.buffCache.GetBuff(Buff.Type.SEED_SPEED_UP));
					}
				}
			}
		}
		else if (item.type == Item.Type.CHANGE_TO_CHLORY)
		{
			List<CellBase> allCells = this.board.GetAllCells();
			this.readyItem = item;
			foreach (CellBase cell in allCells)
			{
				// Chlory targets every cell not of the controllable tribe, neutral cells included.
				if (cell != null && cell.tribe != this.board.ControllableTribe)
				{
					this.readyObjs.Add(cell.gameObject);
				}
			}
			Buff buff = this.buffCache.GetBuff(Buff.Type.CHANGE_TO_CHLORY);
			buff.item = item;
			if (buff != null)
			{
				buff.receiver = base.gameObject;
			}
			foreach (GameObject readyObj in this.readyObjs)
			{
				if (readyObj != null)
				{
					readyObj.SendMessage("AddOnSelectBuff", buff);
				}
			}
		}
		this.useItemCount++;
	}

	/// <summary>
	/// Charges for skill index 1 to 4. A free use held in the matching StaticManager counter is
	/// spent first. Only when that counter is zero or less does the coin balance drop by the
	/// usePrice of the group's entry "0". Example: skill2 = 1 leaves coins untouched and sets
	/// skill2 to 0; the next use lowers coins by usePrice.
	/// </summary>
	private void UseSunlight(int index)
	{
		SkillDataXml skillDataXml = XmlSerializeCollection.Get("skill") as SkillDataXml;
		SkillGroup skillGroup = skillDataXml[index.ToString()];
		SkillData skillData = skillGroup.GetSkillData("0");
		int usePrice = skillData.usePrice;
		if (index == 1)
		{
			if (StaticManager.skill1 > 0)
			{
				StaticManager.skill1--;
			}
			else
			{
				PreferencesManager.SetCoin(PreferencesManager.GetCoin() - usePrice);
			}
		}
		else if (index == 2)
		{
			if (StaticManager.skill2 > 0)
			{
				StaticManager.skill2--;
			}
			else
			{
				PreferencesManager.SetCoin(PreferencesManager.GetCoin() - usePrice);
			}
		}
		else if (index == 3)
		{
			if (StaticManager.skill3 > 0)
			{
				StaticManager.skill3--;
			}
			else
			{
				PreferencesManager.SetCoin(PreferencesManager.GetCoin() - usePrice);
			}
		}
		else if (index == 4)
		{
			if (StaticManager.skill4 > 0)
			{
				StaticManager.skill4--;
			}
			else
			{
				PreferencesManager.SetCoin(PreferencesManager.GetCoin() - usePrice);
			}
		}
		// Sent even when nothing was charged, as for an index outside 1 to 4.
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
	}

	private void OnAddBuff(Buff buff)
	{
		// This needs readyItem to be non-null, because the charge uses the pending item's index.
		// readyItem is cleared only at the end of this method.
		this.UseSunlight(this.readyItem.index);
		if (buff.type == Buff.Type.SEED_PLUS && this.soundSeedPlus != null)
		{
			AudioManager.instance.PlayEffect(this.soundSeedPlus);
		}
		else if (buff.type == Buff.Type.SEED_MINUS && this.soundSeedMinus != null)
		{
			AudioManager.instance.PlayEffect(this.soundSeedMinus);
		}
		else if (buff.type == Buff.Type.CHANGE_TO_CHLORY && this.soundToChlory != null)
		{
			AudioManager.instance.PlayEffect(this.soundToChlory);
		}
		else if (buff.type == Buff.Type.BREAK_WALL && this.soundBreakWall != null)
		{
			AudioManager.instance.PlayEffect(this.soundBreakWall);
		}
		if (buff.item != null)
		{
			buff.item.gameObject.SendMessage("OnUseItem", SendMessageOptions.DontRequireReceiver);
		}
		// Clears isSelected on Item components under this object whose type matches.
		base.gameObject.BroadcastMessage("ResetFrameColor", this.BuffTypeToItemType(buff.type));
		foreach (GameObject readyObj in this.readyObjs)
		{
			if (readyObj != null)
			{
				readyObj.SendMessage("RemoveOnSelectBuff", SendMessageOptions.DontRequireReceiver);
			}
		}
		this.readyObjs.Clear();
		this.readyItem = null;
	}

	/// <summary>
	/// Resets the frames, strips on-select buffs from every wall or every cell, and drops
	/// readyItem. Unlike UseItem and OnAddBuff, it leaves readyObjs as is.
	/// </summary>
	public void CancelItem(Item.Type type)
	{
		base.gameObject.BroadcastMessage("ResetFrameColor", (object)type);
		this.RemoveOnSelectBuff(this.ItemTypeToBuffType(type));
		this.readyItem = null;
	}

	private void CancelItem(Buff.Type type)
	{
		base.gameObject.BroadcastMessage("ResetFrameColor", (object)this.BuffTypeToItemType(type));
		this.RemoveOnSelectBuff(type);
		this.readyItem = null;
	}

	private void RemoveOnSelectBuff(Buff.Type type)
	{
		if (type == Buff.Type.BREAK_WALL)
		{
			List<GameObject> allWalls = this.board.GetAllWalls();
			foreach (GameObject wall in allWalls)
			{
				if (wall != null)
				{
					wall.SendMessage("RemoveOnSelectBuff");
				}
			}
		}
		else
		{
			List<CellBase> allCells = this.board.GetAllCells();
			foreach (CellBase cell in allCells)
			{
				cell.gameObject.SendMessage("RemoveOnSelectBuff");
			}
		}
	}

	/// <summary>
	/// Maps buff types back to item types. The default Buff.Type value maps to SEED_SPEED_DOWN, and
	/// any unlisted value falls back to BREAK_WALL.
	/// </summary>
	private Item.Type BuffTypeToItemType(Buff.Type type)
	{
		if (type == Buff.Type.BREAK_WALL)
		{
			return Item.Type.BREAK_WALL;
		}
		if (type == Buff.Type.CHANGE_TO_CHLORY)
		{
			return Item.Type.CHANGE_TO_CHLORY;
		}
		if (type == Buff.Type.SEED_MINUS)
		{
			return Item.Type.SEED_MINUS;
		}
		if (type == Buff.Type.SEED_PLUS)
		{
			return Item.Type.SEED_PLUS;
		}
		if (type == default(Buff.Type))
		{
			return Item.Type.SEED_SPEED_DOWN;
		}
		if (type == Buff.Type.SEED_SPEED_UP)
		{
			return Item.Type.SEED_SPEED_UP;
		}
		return Item.Type.BREAK_WALL;
	}

	/// <summary>
	/// The final return is reached only when type is outside the six named Item.Type values.
	/// </summary>
	private Buff.Type ItemTypeToBuffType(Item.Type type)
	{
		if (type == Item.Type.BREAK_WALL)
		{
			return Buff.Type.BREAK_WALL;
		}
		if (type == Item.Type.CHANGE_TO_CHLORY)
		{
			return Buff.Type.CHANGE_TO_CHLORY;
		}
		if (type == Item.Type.SEED_MINUS)
		{
			return Buff.Type.SEED_MINUS;
		}
		if (type == Item.Type.SEED_PLUS)
		{
			return Buff.Type.SEED_PLUS;
		}
		if (type == Item.Type.SEED_SPEED_DOWN)
		{
			return Buff.Type.SEED_SPEED_DOWN;
		}
		if (type == Item.Type.SEED_SPEED_UP)
		{
			return Buff.Type.SEED_SPEED_UP;
		}
		return Buff.Type.BREAK_WALL;
	}
}
