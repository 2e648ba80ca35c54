/*
 * Spawns and times skill effects and locks the four skill items when the game ends.
 * getEffectPosition must run before skill1 or skill4 so that SkillPosition holds the spawn point.
 * skill2 keeps one effect alive for ten unpaused seconds, and SkillPause hides its heal object in
 * the meantime.
 */
using UnityEngine;

public class SkillPanel : MonoBehaviour {

	public tk2dSpriteAnimator skill1ani;
	public tk2dSpriteAnimator skill4ani;
	public GameObject skill2effect;
	public GameObject Skill1;
	public GameObject Skill2;
	public GameObject Skill3;
	public GameObject Skill4;

	private bool focus = false;

	private Vector3 SkillPosition;
	private GameObject skilleffect;
	private GameObject healeffect;
	private bool oneffect = false;
	private float time = 0;

	private bool onpause;

	void getEffectPosition(Vector3 pos){
		SkillPosition.x = pos.x;
		SkillPosition.y = pos.y;
		// Places effects one unit lower on z than the given position.
		SkillPosition.z = pos.z-1;
	}
	void UseSkill(string skill){
		if(skill == "skill1"){
			Instantiate(skill1ani,SkillPosition,Quaternion.Euler(0,0,135));
		}else if(skill == "skill2" && !oneffect){
			skilleffect = (GameObject)Instantiate(skill2effect);
			healeffect = GameObject.FindGameObjectWithTag("HealEffect");
			oneffect = true;
		}else if(skill == "skill2" && oneffect){
			time = 0;
		}else if(skill=="skill4"){
			Instantiate(skill4ani,SkillPosition,Quaternion.identity);
		}
	}

	void SkillPause(bool on){
		onpause = on;
		if(oneffect){
			if(on){
				healeffect.SetActive(false);
			}else{
				healeffect.SetActive(true);
			}
		}

	}
	void Update(){
		// The timer stops counting while paused, so a pause puts off the destroy.
		if(oneffect && !onpause){
			time += Time.deltaTime;
		}
		if(time > 10){
			Destroy(skilleffect);
			oneffect = false;
			time = 0;
		}
	}

	void Endeffect(){
		if(skilleffect != null)
		Destroy(skilleffect);
		oneffect = false;
	}
	void GameOver(){
		if (Skill1.GetComponent<GameItem>().state != States.LOCK){
			Skill1.GetComponent<GameItem>().SetState(States.LOCK, null);
		}
		if (Skill2.GetComponent<GameItem>().state != States.LOCK)
		{
			Skill2.GetComponent<GameItem>().SetState(States.LOCK, null);
		}
		if (Skill3.GetComponent<GameItem>().state != States.LOCK){
			Skill3.GetComponent<GameItem>().SetState(States.LOCK, null);
		}
		if (Skill4.GetComponent<GameItem>().state != States.LOCK){
			Skill4.GetComponent<GameItem>().SetState(States.LOCK, null);
		}
		// Destroys the skill2 effect when one exists and clears the flag, so Update stops
		// counting.
		if(skilleffect != null)
			Destroy(skilleffect);
		oneffect = false;
	}
}
