// The skill buttons of a round, and the skill parts of the dialogs around it.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The four skill buttons under the ItemManager (each a GameItem with its Item, button and state clips),
	/// and the UISkill panel that plays their effects.</summary>
	static void BuildSkills(Round r)
	{
		GameObject itemsObj = Obj("ItemManager", r.ui, "ItemManager");
		r.items = Add<ItemManager>(itemsObj);
		r.items.frameList = new GameObject[0];
		Item.Type[] types = { Item.Type.SEED_MINUS, Item.Type.SEED_SPEED_UP, Item.Type.SEED_PLUS, Item.Type.CHANGE_TO_CHLORY };
		string[] icons = { "skill_attack", "skill_heal", "skill_recycle", "skill_conversion" };
		r.skills = new GameItem[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Obj("Skill" + (i + 1), itemsObj);
			GameItem item = r.skills[i] = Add<GameItem>(go);
			UIButton button = Add<UIButton>(go);
			button.onClick.Add(new EventDelegate(item, "OnClickItem"));
			Item kind = item.itemType = Add<Item>(go);
			kind.type = types[i];
			kind.index = i + 1;
			kind.parentObj = itemsObj;
			item.type = types[i] == Item.Type.SEED_SPEED_UP ? GameItem.Types.ONE_CLICK : GameItem.Types.DOUBLE_CLICK;
			item.itemManager = r.items;
			item.itemIndex = i + 1;
			item.ReadyEffect = r.pieces.particle;
			item.skillicon = Sprite("Icon", go, icons[i]);
			// The use price shows while no free uses are left; otherwise the free uses.
			item.pricego = Obj("Price", go);
			item.pricelabel = Label("Skill" + (i + 1) + "Price", item.pricego);
			item.rewardgo = Obj("Uses", go);
			item.rewardlabel = Label("Skill" + (i + 1) + "Uses", item.rewardgo);
			// Init outlasts the 1 s before PlayGame, which holds it while the goal dialog is up, so the button counts
			// its uses only once play starts (after a level's free uses were given).
			foreach (string state in new[] { "Init", "Cooling", "NoMoneyCooling", "LockOn", "OneClickUse", "DoubleClickUse", "Lock", "NoMoney" })
			{
				float length = state == "Init" ? 1.5f : state == "Lock" ? 0.5f : 1f;
				Clip(go, state, length, length, "OnCompleteAnimation");
			}
		}
		for (int i = 0; i < 4; i++)
		{
			GameItem[] others = new GameItem[3];
			for (int j = 0, k = 0; j < 4; j++) if (j != i) others[k++] = r.skills[j];
			r.skills[i].otherItem = others;
		}
		SkillPanel panel = Add<SkillPanel>(Obj("UISkill", r.ui, "UISkill"));
		panel.skill1ani = panel.skill4ani = r.pieces.skillAni;
		panel.skill2effect = r.pieces.healEffect;
		panel.Skill1 = r.skills[0].gameObject;
		panel.Skill2 = r.skills[1].gameObject;
		panel.Skill3 = r.skills[2].gameObject;
		panel.Skill4 = r.skills[3].gameObject;
	}

	/// <summary>One skill slot of the goal dialog (StartPopupSkillUI for group n): the lock and ban marks, and in its
	/// active part the uses count or, with none left, the buy button that opens the Buy_Dialog.</summary>
	static StartPopupSkillUI SkillSlot(GameObject dialog, int n)
	{
		GameObject slot = Obj("SkillSlot" + n, dialog);
		StartPopupSkillUI ui = Add<StartPopupSkillUI>(slot);
		ui.skillGroupId = n.ToString();
		ui.activeObj = Obj("Active", slot);
		ui.lockObj = Sprite("Locked" + n, slot, "skill_lock").gameObject;
		ui.banObj = Sprite("Banned" + n, slot, "skill_ban").gameObject;
		ui.plusIcon = Button("Buy" + n, ui.activeObj, ui, "BuyItem").gameObject;
		ui.countLabel = Label("Count" + n, ui.activeObj);
		return ui;
	}
}
