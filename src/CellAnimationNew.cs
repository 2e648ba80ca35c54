/*
 * Keeps a cell's animator parameters and sprite images in step with its level, whether it is
 * targeted by attacks, and an explosion state. Start caches the Mission, the parent's CellAI and
 * the cell taken from its ActiveCell or InactiveCell, then shows each image's level 1 help sprite.
 * When Appeared is called, attackers are recounted, level and attack go to the animator, and
 * sprites are swapped to match. The explosion sequence sets bomb, which holds the explode sprites
 * until NukeExplodeEnd clears it and redraws.
 */
using UnityEngine;

public class CellAnimationNew : MonoBehaviour 
{
	public GameObject	parentCell;
	public LevelObject[]	changeImageObject;
	public GameObject	explodeanimation;
	public Animator		ani;

	private bool attack;
	private bool bomb;
	/// <summary>
	/// Starts at 1 so sprites match the level 1 images shown by Start; only 1 to 3 select a sprite.
	/// </summary>
	private int level = 1;

	private CellAI		ai;
	private CellBase	cell;
	private Mission		mission;

	void Start()
	{
		mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>();

		if(explodeanimation != null)
		{
			explodeanimation.SetActive(false);
		}
		ai = parentCell.GetComponent<CellAI>();
		// ActiveCell wins when both components exist; with neither, cell stays null.
		if(parentCell.GetComponent<ActiveCell>() != null)
		{		
			cell = parentCell.GetComponent<ActiveCell>().parent();
		}
		else if(parentCell.GetComponent<InactiveCell>() != null)
		{
			cell = parentCell.GetComponent<InactiveCell>().parent();
		}
		for(int i = 0;i < this.changeImageObject.Length; i++)
		{
			if(changeImageObject[i].Image != null)
			{
				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_help);
			}
		}

	}

	void OnLevelChange(int l)
	{
		// Only stores the level; the animator and sprites pick it up at the next RefreshAnimation.
		level = l;
	}

	void Appeared()
	{
		RefreshAnimation();
	}

	void RefreshAnimation()
	{
		// Without ai or cell, attack keeps its last value, but the animator and sprites are still
		// refreshed.
		if(ai != null && cell != null)
		{
			// Any attacker sets attack, e.g. a filtered count of 2 gives true, 0 gives false.
			int attackerCount = ai.FilterAttack(ai.GetAllTargetTo(cell)).Count;
			if(attackerCount == 0)
			{
				attack = false;
			}
			else
			{
				attack = true;
			}
		}
		EndAnimation();
	}

	void AttackedByChlory()
	{
		// Native-tribe parents report nothing; the parent must carry a CellBase for this check to
		// run.
		if((ai != null) && (cell != null) && (parentCell.GetComponent<CellBase>().tribe != CELL_TRIBE.NATIVE))
		{		
			int chloryAttackerCount = ai.FilterChloryAttack(ai.GetAllTargetTo(cell));
			mission.AttackbyChlory(chloryAttackerCount);	
		}
	}

	void EndAnimation()
	{
		ani.SetInteger("level",level);
		ani.SetBool("attacked",attack);

		ChangeSprite();
	}

	void ChangeSprite()
	{
		// While bomb is set, the explode sprites from ChangeSpriteBomb stay in place.
		if(!bomb)
		{
			for(int i = 0;i < this.changeImageObject.Length; i++)
			{
				if(changeImageObject[i].Image != null)
				{
					// A level outside 1 to 3 matches no branch, so each sprite keeps its previous
					// image.
					if(level == 1 && attack == true)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_attack);
					}
					else if(level == 2 && attack == true)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level2_attack);
					}
					else if(level == 3 && attack == true)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level3_attack);
					}
					else if(level == 1 && attack == false)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_help);
					}
					else if(level == 2 && attack == false)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level2_help);
					}
					else if(level == 3 && attack == false)
					{
						changeImageObject[i].Image.spriteId = 
							changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level3_help);
					}
					
				}
			}
		}
	}
	void PlayExplodeAnimation()
	{
		bomb = true;
		if(explodeanimation != null)
		{
			explodeanimation.SetActive(true);
			// PlayFrom(0.0f) restarts the clip from its beginning each time the explosion plays.
			explodeanimation.GetComponent<tk2dSpriteAnimator>().PlayFrom(0.0f);
		}
		ani.SetBool("explode",true);
		ChangeSpriteBomb();
	}

	void ChangeSpriteBomb()
	{
		for(int i = 0;i < this.changeImageObject.Length; i++)
		{
			if(changeImageObject[i].Image != null)
			{
				changeImageObject[i].Image.spriteId = 
					changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].explode);
			}
		}
	}
	void NukeExplode()
	{
		this.gameObject.SendMessageUpwards("Bomb");
		// Hide runs 0.8 seconds later; bomb stays set until NukeExplodeEnd.
		Invoke("Hide",0.8f);
	}
	void Hide()
	{
		if(explodeanimation != null)
		{
			explodeanimation.GetComponent<tk2dSpriteAnimator>().Stop();
			explodeanimation.SetActive(false);
		}
	}
	void NukeExplodeEnd()
	{
		bomb = false;
		ani.SetBool("explode",false);
		// Redraws the level and attack sprite now that bomb no longer blocks it.
		ChangeSprite();
	}

	
}
