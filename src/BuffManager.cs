/*
 * Keeps the timed buffs of one game object, applies each buff's effect to the object's cell when
 * it is added, and reverses that effect when the buff expires. AddOnSelectBuff stages a buff; a
 * click routed to jyOnMouseDown forwards it to its receiver and then adds it here. Each update
 * adds the frame time to every buff and drops those that have reached their duration.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffManager : PausibleBehaviour {
	public List<Buff> buffList = new List<Buff>();
	public Buff onSelectBuff = null;
	public bool isOnSelecBuff = false;

	protected override void PausibleUpdate() {
		if (buffList != null && buffList.Count > 0) {
			AddBuffTime(Time.deltaTime);
			RemoveTimeoutBuff();
		}
	}

	void DetatchBuff(Buff buff) {
		ActiveCell cell = gameObject.GetComponent(typeof(ActiveCell)) as ActiveCell;
		if (cell != null) {
			// Reverses the attach step: with a multiplier of 1.0 and values[0] of 0.3, attach
			// gives 0.7 and detach restores 1.0.
			if(buff.type == Buff.Type.SEED_SPEED_UP) {
				cell.seedUpTimeSum = 0;
				cell.seedUpMuliplyer +=  buff.values[0];
			} else if(buff.type == Buff.Type.SEED_SPEED_DOWN) {
				cell.seedUpTimeSum = 0;
				cell.seedUpMuliplyer -=  buff.values[0];
			}
		}
		if (buff.effectObj != null)
			Destroy(buff.effectObj);
	}
	void AtachBuffNoCancel(Buff buff) {
		CellBase cellBase = gameObject.GetComponent<CellBase>();
		ActiveCell cell = cellBase as ActiveCell;
		buff.startTime = Time.time;
		if (cellBase != null) {
			if(buff.type == Buff.Type.SEED_SPEED_UP && cell != null) {
				cell.seedUpMuliplyer -=  buff.values[0];
			} else if(buff.type == Buff.Type.SEED_SPEED_DOWN && cell != null) {
				cell.seedUpMuliplyer +=  buff.values[0];
			}else if(buff.type == Buff.Type.SEED_PLUS) {
				cell.seed += (int)buff.values[0];
			}else if(buff.type == Buff.Type.SEED_MINUS) {
				// Removes at most seed - 1: with 5 seeds and values[0] of 10, only 4 are removed
				// and the cell keeps 1.
				cell.seed -= (int)Mathf.Min(buff.values[0],cell.seed-1);
			}else if(buff.type == Buff.Type.NUCLIA_SEED_PLUS) {
				if(cell != null) {
					// objs must hold the tribe and the character as ints, then an IAIBase and a
					// float, in that order, since each is cast directly.
					cell.AddSeed((int)buff.values[0],(CellBase.Tribe)((int)(buff.objs[0])),(CellBase.Character)((int)(buff.objs[1])),(IAIBase)buff.objs[2],(float)buff.objs[3]);
				}
			}else if(buff.type == Buff.Type.CHANGE_TO_CHLORY) {
				GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard> ().ChangeToActiveCell(cellBase,CellBase.Tribe.CHLORY, CellBase.Character.CHLORY,0,null,-1f);
			}
			if (buff.effectPrefab != null)
				buff.effectObj = InstanciateEffect(buff);
		} else if(buff.type == Buff.Type.BREAK_WALL) {
			BreakWall();
		}
	}

	/// <summary>
	/// Applies the buff, then sends CancelItem with its type to the object tagged ItemManager for
	/// BREAK_WALL, CHANGE_TO_CHLORY, SEED_PLUS and SEED_MINUS.
	/// </summary>
	void AtatchBuff(Buff buff) {
		AtachBuffNoCancel(buff);
		if(buff.type == Buff.Type.BREAK_WALL ||
		   buff.type == Buff.Type.CHANGE_TO_CHLORY ||
		   buff.type == Buff.Type.SEED_PLUS ||
		   buff.type == Buff.Type.SEED_MINUS) {
			GameObject.FindGameObjectWithTag("ItemManager").SendMessage("CancelItem",buff.type);
		}
	}
	/// <summary>
	/// Only one buff per type is kept: the old one is removed and detached before the new one
	/// attaches, so speed changes do not stack.
	/// </summary>
	void AddBuff(Buff buff) {
		Buff oldBuff = IsContainBuff(buff.type);
		if (oldBuff != null) {
			buffList.Remove(oldBuff);
			DetatchBuff(oldBuff);
		}
		buffList.Add(buff);
		AtatchBuff(buff);
	}
	void RemoveOnSelectBuff() {
		isOnSelecBuff = false;
	}
	void AddOnSelectBuff(Buff buff) {
		onSelectBuff = buff;
		isOnSelecBuff = true;
	}
	void OnMouseDownBuff() {
		if(onSelectBuff != null) {
			AddBuff(onSelectBuff);
			onSelectBuff = null;
		}
	}

	/// <summary>
	/// For a staged BREAK_WALL buff, every wall within values[1] of the click, except this object,
	/// gets the buff through AtachBuffNoCancel, so no CancelItem is sent for those walls.
	/// </summary>
	void jyOnMouseDown(Vector3 pos) {
		if (isOnSelecBuff && onSelectBuff.type == Buff.Type.BREAK_WALL) {
			GameBoard gameBoard = GameObject.FindGameObjectWithTag ("GameBoard").GetComponent ("GameBoard") as GameBoard;
			List<GameObject> walls = gameBoard.GetAllWalls();
			foreach (GameObject wall in walls) {
				if (wall != null) {
					Vector3 wallPos = wall.transform.position;
					Line2 line = new Line2 (pos, wallPos);
					if (line.Distance () < onSelectBuff.values [1] && wall.gameObject != this.gameObject) {
						wall.gameObject.SendMessage ("AtachBuffNoCancel", onSelectBuff);
					}
				}
			}
		}
		if (isOnSelecBuff) {
			Buff sendBuff = onSelectBuff;
			if (sendBuff != null && sendBuff.receiver != null) {
				sendBuff.receiver.SendMessage("OnAddBuff",sendBuff);
			}
			OnMouseDownBuff();
		}
	}
	Buff IsContainBuff(Buff.Type type) {
		foreach (Buff buff in buffList) {
			if (buff.type == type) {
				return buff;
			}
		}
		return null;
	}
	/// <summary>
	/// Expired buffs are collected before removal because removing from buffList inside its own
	/// foreach would throw. A buff expires once its time reaches its duration.
	/// </summary>
	void RemoveTimeoutBuff() {
		List<Buff> removeBuffList = new List<Buff>();

		foreach (Buff buff in buffList) {
			if (buff.duration <= buff.time) {
				removeBuffList.Add(buff);
			}
		}

		foreach (Buff buff in removeBuffList) {
			buffList.Remove(buff);
			DetatchBuff(buff);
		}
	}

	void AddBuffTime(float time) {
		foreach (Buff buff in buffList) {
			buff.time += time;
		}
	}
	GameObject InstanciateEffect(Buff buff) {
		if (buff.effectPrefab != null) {
			Vector3 buffPos = gameObject.transform.position;
			GameObject[] effects =  new GameObject[5];
			// Buffs other than BREAK_WALL get one effect parented to this object and placed 1 unit
			// toward negative z. The UISkill object is told the position and, for three types,
			// which skill was used.
			if(buff.type != Buff.Type.BREAK_WALL) {
				if(buff.effectPrefab != null && buff.effectPrefab.Length>0 && buff.effectPrefab[0] != null) {
					effects[0] = GameObject.Instantiate(buff.effectPrefab[0],new Vector3(buffPos.x,buffPos.y,buffPos.z - 1f),Quaternion.identity) as GameObject;
					effects[0].transform.parent = this.transform;
				}
				GameObject.FindGameObjectWithTag("UISkill").SendMessage("getEffectPosition", new Vector3(buffPos.x,buffPos.y,buffPos.z));
				if(buff.type == Buff.Type.SEED_MINUS) {
					GameObject.FindGameObjectWithTag("UISkill").SendMessage("UseSkill", "skill1");
				} else if (buff.type == Buff.Type.SEED_SPEED_UP) {
					GameObject.FindGameObjectWithTag("UISkill").SendMessage("UseSkill", "skill2");
				} else if (buff.type == Buff.Type.CHANGE_TO_CHLORY) {
					GameObject.FindGameObjectWithTag("UISkill").SendMessage("UseSkill", "skill4");
				}
			} else {
				// Wall effects are left unparented, so they outlive the wall when AniComplete
				// destroys it.
				for(int i=0; i<buff.effectPrefab.Length;i++) {
					effects[i] = GameObject.Instantiate(buff.effectPrefab[i],new Vector3(buffPos.x,buffPos.y,buffPos.z+0.001f),Quaternion.identity) as GameObject;
				}
			}
			return effects[0];
		}
		return null;
	}

	public void BreakWall() {
		Animation animComponent = Utils.getChildObj (gameObject, "GameWall").GetComponent ("Animation") as Animation;
		animComponent.Play ();
	}
	public void AniComplete() {
		if(buffList.Count > 0 && buffList[0].effectPrefab[0] != null) {
			buffList[0].effectObj = InstanciateEffect (buffList [0]);
		} 
		Destroy (this.gameObject);
	}
}
