/*
 * A clickable item button that asks its parent to use or cancel an item, and reports each choice
 * to the tutorial manager as an si(...) or ui(...) event. isSelected marks the item as pending. A
 * ResetFrameColor message for this item's type clears it. A ten-second timer, armed by
 * ResetFrameColorDelay and advanced in PausibleUpdate, also clears it.
 */
using System;
using UnityEngine;

public class Item : PausibleBehaviour
{
	public enum Type
	{
		SEED_SPEED_UP,
		SEED_SPEED_DOWN,
		SEED_PLUS,
		SEED_MINUS,
		BREAK_WALL,
		CHANGE_TO_CHLORY
	}

	public Item.Type type = Item.Type.SEED_PLUS;

	public int price = 1;

	public GameObject parentObj;

	public int index;

	private bool isSelected;

	private float timeOutRate;

	private float timeOutSum;

	protected override void PausibleUpdate()
	{
		// A zero rate means no timer is armed. Once armed, the rate is never reset, so isSelected
		// clears about every 10 s of unpaused frames.
		if (this.timeOutRate > 0f)
		{
			this.timeOutSum += Time.deltaTime;
			if (this.timeOutSum >= this.timeOutRate)
			{
				this.ResetFrameColor();
				this.timeOutSum = 0f;
			}
		}
	}

	private void OnMouseClick()
	{
		// Speed items ignore a click while selected. Any other item treats a second click as a
		// cancel.
		if (this.type == Item.Type.SEED_SPEED_DOWN || this.type == Item.Type.SEED_SPEED_UP)
		{
			if (!this.isSelected)
			{
				this.isSelected = true;
				this.parentObj.SendMessage("UseItem", this);
				GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "si(" + this.type + ")");
			}
		}
		else if (!this.isSelected)
		{
			this.isSelected = true;
			this.parentObj.SendMessage("UseItem", this);
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "si(" + this.type + ")");
		}
		else
		{
			this.parentObj.SendMessage("CancelItem", this.type);
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "ui(" + this.type + ")");
		}
	}

	private void ResetFrameColorDelay(Item item)
	{
		if (item.type == this.type)
		{
			this.timeOutSum = 0f;
			this.timeOutRate = 10f;
		}
	}

	private void ResetFrameColor(Item.Type type)
	{
		if (type == this.type)
		{
			this.ResetFrameColor();
		}
	}

	private void ResetFrameColor()
	{
		this.isSelected = false;
	}
}
