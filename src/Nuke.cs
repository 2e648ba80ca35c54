/*
 * Animates a cell's three tentacle bases and three idle indicators by setting each Animator's
 * "active" bool. Start reads the allowed count via OnLevelChangeCell before showing the
 * indicators, then Update derives the free count every frame and the AvailableTentacle setter
 * redraws the indicators only on a change. Tentaclers send ExtractAnimation when they start
 * extending and ReturnAnimation when they retract, which take and give back a base slot, adjust
 * presenttentacler and update the tentaclers list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nuke : MonoBehaviour {
	public GameObject randomrotation;
	int MaxTentacle;
	int presenttentacler;
	int availableTentacle;
	public List<GameObject> tentaclers=new List<GameObject>();

	public GameObject[] tentaclerbases=new GameObject[3];
	public GameObject[] tentacleridle=new GameObject[3];
	/// <summary>
	/// Per-slot occupancy; index 2 is also set when the cell allows only two tentacles, which keeps
	/// it out of use.
	/// </summary>
	bool[] registed=new bool[3];
	public int AvailableTentacle {
		get {
			return availableTentacle;
		}
		set {
			
			// The backing field begins at 0, so a first free count of 2 or 3 triggers a redraw;
			// repeated equal values are skipped.
			if (availableTentacle != value) {
				DoIdleAnimation(value);
			}
			availableTentacle = value;
		}
	}
	/// <summary>
	/// Shows one idle sprite per free slot, e.g. freeCount=2 turns on idle 0 and 1 and turns 2 off.
	/// Slot 2 stays hidden when MaxTentacle is below 3.
	/// </summary>
	void DoIdleAnimation(int freeCount){
		if (freeCount == 0) {
			for (int n = 0; n <3; n++) {
				SetActiveWithAnimation (tentacleridle [n], false);
			}
			}else{
			for(int i=0;i<3;i++){
				if(i+1<=freeCount){
					SetActiveWithAnimation(tentacleridle[i],true);
				}else{
					SetActiveWithAnimation(tentacleridle[i],false);
				}
				
			}
			if(MaxTentacle<3){
				SetActiveWithAnimation(tentacleridle[2],false);
			}
		}
		// Two free slots put the middle indicator at 180 degrees, three at 120; 0 or 1 leave it as
		// it was.
		if (freeCount == 2) {
			tentacleridle [1].transform.localRotation=Quaternion.Euler(0, 0, 180);
		}else if(freeCount==3){
			tentacleridle [1].transform.localRotation=Quaternion.Euler (0,0,120);
		}
	}
	void Start(){
		// Must precede the indicator setup, which depends on MaxTentacle.
		OnLevelChangeCell (GetComponent<ActiveCell> ().GetAvailableTentaclerCount ());

		presenttentacler = 0;
		SetActiveWithAnimation (tentaclerbases [0], false);
		SetActiveWithAnimation (tentaclerbases [1], false);
		SetActiveWithAnimation (tentaclerbases [2], false);
	
		SetActiveWithAnimation (tentacleridle [0], true);
		SetActiveWithAnimation (tentacleridle [1], true);
		if (MaxTentacle == 3) {
			SetActiveWithAnimation (tentacleridle [2], true);
		} else {
			SetActiveWithAnimation (tentacleridle [2], false);
		
		}
		// Integer arguments select the int overload, whose upper bound is exclusive, so the angle
		// is 0 to 358.
		float randomz = Random.Range (0, 359);
		randomrotation.transform.localRotation = Quaternion.Euler (0, 0, randomz);





	}
	void Update(){
		AvailableTentacle = MaxTentacle - presenttentacler;
	}

	/// <summary>
	/// Slots are tried in index order; with slots 0 and 1 registered the tentacle gets base 2.
	/// </summary>
	void ExtractAnimation(object[] objs){
		GameObject tentacle = (GameObject)objs [0];
		float angle = (float)objs [1];
		tentaclers.Add(tentacle);
		if (!registed [0]) {
			SetActiveWithAnimation (tentaclerbases [0], true);	
			tentacle.GetComponent<Tentacler> ().tentaclebase = tentaclerbases [0];

			registed [0] = true;
		}
		else if (!registed [1]) {
			SetActiveWithAnimation (tentaclerbases [1], true);
			tentacle.GetComponent<Tentacler> ().tentaclebase = tentaclerbases [1];
			registed [1] = true;
		} else if(!registed [2]) {
			SetActiveWithAnimation (tentaclerbases [2], true);
			tentacle.GetComponent<Tentacler> ().tentaclebase = tentaclerbases [2];
			registed [2] = true;
		}
		presenttentacler++;
		tentacle.GetComponent<Tentacler> ().tentaclebase.transform.localRotation=Quaternion.Euler (0, 0, angle);
	}
	/// <summary>
	/// Matches by reference against the base the Tentacler holds, then clears that reference.
	/// </summary>
	void ReturnAnimation(GameObject tentacle){
		if (tentacle.GetComponent<Tentacler> ().tentaclebase == tentaclerbases [0]) {
			SetActiveWithAnimation (tentaclerbases [0], false);
			registed [0] = false;
		} else if(tentacle.GetComponent<Tentacler> ().tentaclebase == tentaclerbases [1]){
			SetActiveWithAnimation (tentaclerbases [1], false);
			registed [1] = false;
		}
		else if(tentacle.GetComponent<Tentacler> ().tentaclebase == tentaclerbases [2]) {
			SetActiveWithAnimation (tentaclerbases [2], false);
			registed [2] = false;
		}
		presenttentacler--;
		tentacle.GetComponent<Tentacler> ().tentaclebase = null;
		tentaclers.Remove (tentacle);
	}
	/// <summary>
	/// Level 3 unblocks and hides slot 2; anything else blocks it and caps MaxTentacle at 2.
	/// </summary>
	void OnLevelChangeCell(int l){
		if (l == 3) {
			registed[2]=false;
			SetActiveWithAnimation(tentaclerbases[2],false);
			MaxTentacle = 3;
		}else{
			registed[2]=true;
			MaxTentacle=2;
		}
	}
	void SetActiveWithAnimation(GameObject go,bool on){
		go.GetComponent<Animator> ().SetBool ("active", on);
	}
}
