/*
 * Timed-event behaviour for a bomb cell. OnTimeEvent plays the explosion animation and a capped
 * bomb sound. Bomb sends a buff to every enemy cell that GameBoard reports as reachable within
 * dist.
 */
using UnityEngine;

public class NucliaTimeEvent : MonoBehaviour {
	private GameBoard gameBoard;
	public float dist;
	public AudioClip soundBomb;
	private int soundcount = 0;

	void Start () {
		gameBoard = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	
	private void OnTimeEvent() {
		// The Character object is found through the child chain Size, LevelSize, Character.
		GameObject size = Utils.getChildObj(gameObject, "Size");
        GameObject levelSize = Utils.getChildObj(size, "LevelSize");
		GameObject character = Utils.getChildObj(levelSize, "Character");
		character.SendMessage("PlayExplodeAnimation");
		
		// Each play raises soundcount and NukeSound lowers it one second later, so at most three
		// bomb sounds start within any one second.
		if(soundBomb != null && soundcount < 3) {
			AudioManager.instance.PlayEffect(soundBomb);
			soundcount ++;
			Invoke("NukeSound", 1.0f);
		}
	}
	
	private void NukeSound () {
		soundcount --;
	}
	
	private void Bomb() {
		CellBase cellBase = gameObject.GetComponent<CellBase>();
		CellAI cellAI = gameObject.GetComponent<CellAI>();
		
		System.Collections.Generic.List<CellBase> enemyCells = gameBoard.GetAllRechableEnemyCells(cellBase, dist);
		
		if(enemyCells.Count > 0) {
			for(int i = 0; i < enemyCells.Count; i++) {
            	BuffCache buffCache = GameObject.FindGameObjectWithTag("Cache").GetComponent<BuffCache>();
				Buff buff = buffCache.GetBuff(Buff.Type.NUCLIA_SEED_PLUS);
            	// The buff carries the bombing cell's tribe, character, AI and event interval, in
            	// that order.
            	buff.objs = new object[4] {cellBase.tribe, cellBase.character, cellAI.ai, cellBase.cellInformation.eventInterval}; // Cell Parameter
				// Cells without an AddBuff handler are skipped without error.
				enemyCells[i].SendMessage("AddBuff", buff, SendMessageOptions.DontRequireReceiver);		            
			}
		}
	}
}
