/*
 * Runs one skill button as a state machine: Awake registers a handler for each state and Start
 * enters INIT. Handlers mostly start animations, and OnCompleteAnimation then reads the current
 * state to pick the next one, giving INIT, then COOLING or NO_MONEY_COOLING, then READY, then USE
 * (through LOCKON for double-click items) and back to COOLING. An item can be paid for with coins
 * or with a positive reward count. Items reach each other through otherItem to cancel rival
 * lock-ons and to recheck money after a use.
 */
using System;
using UnityEngine;

public class GameItem : StateBehaviour<States>
{
	/// <summary>
	/// ONE_CLICK goes from READY straight to USE; DOUBLE_CLICK enters LOCKON first and reaches USE
	/// only through OnUseItem.
	/// </summary>
	public enum Types
	{
		ONE_CLICK,
		DOUBLE_CLICK
	}

	public Item itemType;

	public GameItem.Types type;

	public ItemManager itemManager;

	/// <summary>
	/// Key into the skill table; the values 1 to 4 also pick which StaticManager skill count
	/// becomes reward.
	/// </summary>
	public int itemIndex;

	public GameObject ReadyEffect;

	private UIButton button;

	public float coolingDuration = 5f;

	public int openLevel = 1;

	public UILabel pricelabel;

	public GameObject pricego;

	private int price = 1;

	public UISprite skillicon;

	public UILabel rewardlabel;

	public GameObject rewardgo;

	/// <summary>
	/// Set at the end of a use so OnCompleteAnimation moves USE to COOLING; CheckMoney clears it.
	/// </summary>
	private bool mUsing;

	/// <summary>
	/// While above zero, every price check in this class passes whatever the coin count.
	/// </summary>
	private int reward;

	/// <summary>
	/// Set only by LockHandler and never cleared here; once true, clicks and OnCompleteAnimation do
	/// nothing.
	/// </summary>
	private bool locked;

	private bool initcount;

	private int levelIndex = 1;

	private LevelData levelData;

	public GameItem[] otherItem;

	private Mission mission;

	/// <summary>
	/// Shared by all items and set by GameManager.PauseAnimation; UsingTime keeps postponing itself
	/// while it is true.
	/// </summary>
	public static bool ispause = false;

	public void ChangeToReady()
	{
		if (base.state == States.LOCKON)
		{
			this.NextState(States.READY, null);
		}
	}

	private void Awake()
	{
		this.button = base.gameObject.GetComponent<UIButton>();
		base.definedStates = new StateBehaviour<States>.StateDefine[]
		{
			new StateBehaviour<States>.StateDefine(States.INIT, new StateBehaviour<States>.StateDefine.StateHandler(this.InitHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.COOLING, new StateBehaviour<States>.StateDefine.StateHandler(this.CoolingHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.READY, new StateBehaviour<States>.StateDefine.StateHandler(this.ReadyHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.LOCK, new StateBehaviour<States>.StateDefine.StateHandler(this.LockHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.NO_MONEY, new StateBehaviour<States>.StateDefine.StateHandler(this.NoMoneyHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.LOCKON, new StateBehaviour<States>.StateDefine.StateHandler(this.LockOnHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.USE, new StateBehaviour<States>.StateDefine.StateHandler(this.UseHandler), null, null),
			new StateBehaviour<States>.StateDefine(States.NO_MONEY_COOLING, new StateBehaviour<States>.StateDefine.StateHandler(this.NoMoneyCoolingHandler), null, null)
		};
		WindowData windowData = Singleton<WindowManager>.Instance.Peek();
		this.levelData = (LevelData)windowData.GetValue("LevelData");
		// A stage game takes the level's own index; any other game type takes the stage number
		// from the challenge level.
		if (StaticManager.gameType == GameType.Stage)
		{
			this.levelIndex = this.levelData.levelIndex;
		}
		else
		{
			this.levelIndex = StaticManager.challengeLevel;
		}
		this.UpdateDisplay();
	}

	private void Start()
	{
		this.initcount = false;
		this.mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>();
		this.NextState(States.INIT, null);
	}

	/// <summary>
	/// Reloads cooling time, price and unlock level from the "0" entry of the skill group keyed by
	/// itemIndex, refreshes reward, and shows either the reward count or the price. Example: with
	/// itemIndex 2 and StaticManager.skill2 at 3, the reward label reads 3 and the price is hidden;
	/// at 0 the price shows instead.
	/// </summary>
	public void UpdateDisplay()
	{
		SkillDataXml skillDataXml = XmlSerializeCollection.Get("skill") as SkillDataXml;
		SkillGroup skillGroup = skillDataXml[this.itemIndex.ToString()];
		SkillData skillData = skillGroup.GetSkillData("0");
		bool active = false;
		this.coolingDuration = skillData.useCool;
		this.price = skillData.usePrice;
		this.openLevel = skillGroup.condition.level;
		if (this.itemIndex == 1)
		{
			this.reward = StaticManager.skill1;
		}
		else if (this.itemIndex == 2)
		{
			this.reward = StaticManager.skill2;
		}
		else if (this.itemIndex == 3)
		{
			this.reward = StaticManager.skill3;
		}
		else if (this.itemIndex == 4)
		{
			this.reward = StaticManager.skill4;
		}
		if (this.reward > 0 && base.state != States.LOCK)
		{
			active = true;
		}
		this.rewardgo.SetActive(active);
		this.pricego.SetActive(!active);
		this.rewardlabel.text = this.reward.ToString();
		this.pricelabel.text = this.price.ToString();
	}

	private void OnApplicationPause(bool isPause)
	{
		// On resume (isPause false), the current reward count is saved through PreferencesManager.
		if (!isPause)
		{
			PreferencesManager.SetItem(this.itemIndex, this.reward);
		}
	}

	/// <summary>
	/// Unlocks only when the level before openLevel has a score above zero and this level's
	/// lockSkillList lacks the item; otherwise the item goes to LOCK. Example: openLevel 16 checks
	/// level 15, while openLevel 0 or 1 both check level 0.
	/// </summary>
	private void InitHandler(object param)
	{
		WindowData windowData = Singleton<WindowManager>.Instance.Peek();
		LevelData levelData = (LevelData)windowData.GetValue("LevelData");
		int unlockStage = Mathf.Max(this.openLevel - 1, 0);
		if (PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(unlockStage)) > 0 && !levelData.lockSkillList.Contains(this.itemIndex.ToString()))
		{
			base.gameObject.GetComponent<Animation>().Play("Init");
		}
		else
		{
			this.NextState(States.LOCK, null);
		}
	}

	private void CoolingHandler(object param)
	{
		// A one-click item starts cooling at once the first time, and ten seconds later on each
		// later entry.
		if (this.type == GameItem.Types.ONE_CLICK)
		{
			if (!this.initcount)
			{
				this.initcount = true;
				this.UsingTime();
			}
			else
			{
				base.Invoke("UsingTime", 10f);
			}
		}
		else if (this.type == GameItem.Types.DOUBLE_CLICK)
		{
			int coins = StaticManager.coin;
			if (coins < this.price && this.reward == 0)
			{
				this.NextState(States.NO_MONEY_COOLING, null);
			}
			else
			{
				// Stage level 3 fixes the speed at 0.2; otherwise the speed is 1 /
				// coolingDuration, so with 5 a one-second clip lasts five seconds.
				if (this.levelIndex == 3 && StaticManager.gameType == GameType.Stage)
				{
					base.gameObject.GetComponent<Animation>()["Cooling"].speed = 0.2f;
				}
				else
				{
					base.gameObject.GetComponent<Animation>()["Cooling"].speed = 1f / this.coolingDuration;
				}
				base.gameObject.GetComponent<Animation>().Play("Cooling");
			}
		}
	}

	/// <summary>
	/// Postpones itself in ten-second steps while GameItem.ispause is set, then makes the same
	/// money check as double-click cooling.
	/// </summary>
	private void UsingTime()
	{
		if (!GameItem.ispause)
		{
			int coins = StaticManager.coin;
			if (coins < this.price && this.reward == 0)
			{
				this.NextState(States.NO_MONEY_COOLING, null);
			}
			else
			{
				base.gameObject.GetComponent<Animation>()["Cooling"].speed = 1f / this.coolingDuration;
				base.gameObject.GetComponent<Animation>().Play("Cooling");
			}
		}
		else
		{
			base.Invoke("UsingTime", 10f);
		}
	}

	private void NoMoneyCoolingHandler(object param)
	{
		if (this.levelIndex == 3 && StaticManager.gameType == GameType.Stage)
		{
			base.gameObject.GetComponent<Animation>()["NoMoneyCooling"].speed = 0.2f;
		}
		else
		{
			base.gameObject.GetComponent<Animation>()["NoMoneyCooling"].speed = 1f / this.coolingDuration;
		}
		base.gameObject.GetComponent<Animation>().Play("NoMoneyCooling");
		this.button.isEnabled = false;
	}

	private void ReadyHandler(object param)
	{
		// Undoes the no-money states: the button works again and the icon loses its grey.
		this.button.isEnabled = true;
		this.skillicon.color = Color.white;
	}

	/// <summary>
	/// Sent to other READY items after a use, moving any that can no longer pay into NO_MONEY.
	/// </summary>
	private void CheckMoney()
	{
		int coins = StaticManager.coin;
		if (coins < this.price && this.reward == 0)
		{
			this.NextState(States.NO_MONEY, null);
		}
		this.mUsing = false;
	}

	private void LockHandler(object param)
	{
		base.gameObject.GetComponent<Animation>()["Lock"].speed = 1f;
		base.gameObject.GetComponent<Animation>().Play("Lock");
		this.locked = true;
		this.button.isEnabled = false;
		base.EndState();
		this.pricego.SetActive(false);
		this.rewardgo.SetActive(false);
	}

	private void NoMoneyHandler(object param)
	{
		base.gameObject.GetComponent<Animation>()["NoMoney"].speed = 1f;
		base.gameObject.GetComponent<Animation>().Play("NoMoney");
		this.button.isEnabled = false;
	}

	/// <summary>
	/// A double-click item first releases any other double-click item in LOCKON, telling
	/// ItemManager to cancel it and reversing its LockOn clip, so only one stays locked on. It then
	/// sends UseItem and the "si" tutorial event. Every item then plays LockOn forward.
	/// </summary>
	private void LockOnHandler(object param)
	{
		if (this.type == GameItem.Types.DOUBLE_CLICK)
		{
			for (int i = 0; i < this.otherItem.Length; i++)
			{
				if (this.otherItem[i].state == States.LOCKON && this.otherItem[i].type == GameItem.Types.DOUBLE_CLICK)
				{
					this.itemManager.SendMessage("CancelItem", this.otherItem[i].itemType.type, SendMessageOptions.DontRequireReceiver);
					this.otherItem[i].ChangeToReady();
					this.otherItem[i].GetComponent<Animation>()["LockOn"].speed = -1f;
					this.otherItem[i].GetComponent<Animation>().Play("LockOn");
				}
			}
			this.itemManager.SendMessage("UseItem", this.itemType);
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "si(" + this.itemType.type.ToString() + ")");
		}
		base.gameObject.GetComponent<Animation>()["LockOn"].speed = 1f;
		base.gameObject.GetComponent<Animation>().Play("LockOn");
	}

	/// <summary>
	/// One-click items release lock-ons and send UseItem here, since double-click items already did
	/// that in LOCKON. The analytics label joins game type and level, for example "normal_7" for
	/// stage 7. mUsing is set last so the clip's completion moves this item to COOLING.
	/// </summary>
	private void UseHandler(object param)
	{
		this.mission.UseSkill(this.itemIndex);
		if (this.type == GameItem.Types.ONE_CLICK)
		{
			base.gameObject.GetComponent<Animation>().Play("OneClickUse");
		}
		else if (this.type == GameItem.Types.DOUBLE_CLICK)
		{
			base.gameObject.GetComponent<Animation>().Play("DoubleClickUse");
		}
		if (this.type == GameItem.Types.ONE_CLICK)
		{
			for (int i = 0; i < this.otherItem.Length; i++)
			{
				if (this.otherItem[i].state == States.LOCKON && this.otherItem[i].type == GameItem.Types.DOUBLE_CLICK)
				{
					this.itemManager.CancelItem(this.otherItem[i].itemType.type);
					this.otherItem[i].SendMessage("ChangeToReady");
					this.otherItem[i].GetComponent<Animation>()["LockOn"].speed = -1f;
					this.otherItem[i].GetComponent<Animation>().Play("LockOn");
				}
			}
			this.itemManager.SendMessage("UseItem", this.itemType);
		}
		string label = string.Empty;
		if (StaticManager.gameType == GameType.Stage)
		{
			label = "normal_" + this.levelIndex.ToString();
		}
		else
		{
			label = "challenge_" + this.levelIndex.ToString();
		}
		Analytics.instance.SendEvent("UI", "Use Skill " + this.itemIndex.ToString(), label, 0L);
		GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "ui(" + this.itemType.type.ToString() + ")");
		for (int j = 0; j < this.otherItem.Length; j++)
		{
			if (this.otherItem[j].state == States.READY)
			{
				this.otherItem[j].SendMessage("CheckMoney");
			}
		}
		this.mUsing = true;
		this.UpdateDisplay();
	}

	/// <summary>
	/// Picks the next state from the current one: COOLING goes to READY; USE goes to COOLING only
	/// with mUsing set; INIT goes to COOLING when a reward or enough coins exist, else to
	/// NO_MONEY_COOLING; NO_MONEY_COOLING only greys the icon; anything else refreshes the display.
	/// </summary>
	private void OnCompleteAnimation()
	{
		if (!this.locked)
		{
			if (base.state == States.COOLING)
			{
				this.NextState(States.READY, null);
			}
			else if (base.state == States.USE && this.mUsing)
			{
				this.NextState(States.COOLING, null);
			}
			else if (base.state == States.INIT)
			{
				this.UpdateDisplay();
				if (this.reward > 0)
				{
					this.NextState(States.COOLING, null);
				}
				else
				{
					int coins = StaticManager.coin;
					if (coins < this.price)
					{
						this.NextState(States.NO_MONEY_COOLING, null);
					}
					else
					{
						this.NextState(States.COOLING, null);
					}
				}
			}
			else if (base.state == States.NO_MONEY_COOLING)
			{
				this.skillicon.color = Color.gray;
			}
			else
			{
				this.UpdateDisplay();
			}
		}
	}

	/// <summary>
	/// In READY with coins or a reward, a click uses the item or locks it on. A click on a
	/// locked-on double-click item cancels it and reverses LockOn. Otherwise the display refreshes
	/// and, if the player can now pay, the item returns to READY unless it is cooling; this is the
	/// path out of the NO_MONEY states. Example: price 3, coins 2 and reward 0 changes nothing.
	/// </summary>
	public void OnClickItem(object sender)
	{
		if (!this.locked)
		{
			int coins = StaticManager.coin;
			if (base.state == States.READY && (coins >= this.price || this.reward > 0))
			{
				if (this.type == GameItem.Types.ONE_CLICK)
				{
					this.NextState(States.USE, null);
				}
				else if (this.type == GameItem.Types.DOUBLE_CLICK)
				{
					this.NextState(States.LOCKON, null);
				}
			}
			else if (base.state == States.LOCKON && this.type == GameItem.Types.DOUBLE_CLICK)
			{
				this.itemManager.SendMessage("CancelItem", this.itemType.type, SendMessageOptions.DontRequireReceiver);
				this.NextState(States.READY, null);
				base.GetComponent<Animation>().Play("LockOn");
				base.GetComponent<Animation>()["LockOn"].speed = -1f;
				GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "ci(" + this.itemType.type.ToString() + ")");
			}
			else
			{
				this.UpdateDisplay();
				if (coins >= this.price || this.reward > 0)
				{
					if (base.state != States.COOLING)
					{
						this.NextState(States.READY, null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only double-click items react; one-click items enter USE from OnClickItem.
	/// </summary>
	private void OnUseItem()
	{
		if (this.type == GameItem.Types.DOUBLE_CLICK)
		{
			this.NextState(States.USE, null);
		}
	}

	private void Cancle()
	{
		if (base.state == States.LOCKON)
		{
			this.NextState(States.READY, null);
		}
	}

	private void Effect()
	{
		Vector3 position = base.transform.position;
		UnityEngine.Object.Instantiate(this.ReadyEffect, position, Quaternion.identity);
	}
}
