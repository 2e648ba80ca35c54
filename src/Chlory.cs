/*
 * Runs the tentacle bases and idle tentacles of a multi-slot cell through private handlers that it
 * receives as messages. Selection starts a short move check, UIAngle picks the lowest free base
 * and turns it to the aim angle, and ExtractAnimation binds a new tentacle to that base.
 * ExtractCheck runs 0.05 s after unselect and hides the base if no tentacle was extracted, while
 * ReturnAnimation frees a base again. These handlers share the registed flags, aimedBase and the
 * tentaclers list, and Update keeps the idle display in step with free slots while the cell is
 * neither aiming nor selected.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps three tentacle bases; registed[k] marks base k as bound to an extracted tentacle, and the
/// field aimedBase picks the base in use, where 3 means none is free.
/// </summary>
public class Chlory : MonoBehaviour {
    public List<GameObject> tentaclers = new List<GameObject>();

    public GameObject[] tentaclerbases = new GameObject[3];
    private bool[] registed = new bool[3];

    private bool selected = false;
    private Vector3 firstPos;
    private Vector3 secondPos;

    private bool moving = false;
    private bool aiming = false;

    private int aimedBase;

    public string aimingsprite;
    public string fixedsprite;

    public GameObject[] tentacleridle = new GameObject[3];

    private int MaxTentacle = 1;

    private bool extracted = false;

    public GameObject randomrotation;

    private int availableTentacle;
    /// <summary>
    /// The setter refreshes the idle tentacles only when the value changes, so setting the same
    /// count every frame makes no animator calls.
    /// </summary>
    public int AvailableTentacle {
        get {
            return availableTentacle;
        }
        set {
            if (availableTentacle != value) {
		        DoIdleAnimation(value);
			}
			
			availableTentacle = value;
        }
    }

    /// <summary>
    /// Setting the count to zero hides every idle tentacle while the cell is held.
    /// </summary>
    private void ChlorySelected() {
        selected = true;
        firstPos = gameObject.transform.position;
        Invoke("MoveCheck", 0.05f);

        AvailableTentacle = 0;
    }

    /// <summary>
    /// Update refreshes secondPos while the cell is selected, so a position change within the 0.05
    /// s delay marks the cell as moving.
    /// </summary>
    private void MoveCheck() {
        if (firstPos != secondPos) {
            moving = true;
        }
    }

    private void ChloryUnselected() {
        selected = false;
        moving = false;

        // An ExtractAnimation that arrives within this delay sets extracted, which keeps the aimed
        // base shown.
        Invoke("ExtractCheck", 0.05f);

    }

    /// <summary>
    /// aiming and extracted are reset here in every case, which lets the next UIAngle choose a base
    /// afresh.
    /// </summary>
    private void ExtractCheck() {
        if (!extracted) {
		    if(aimedBase != 3) {
	        	SetActiveWithAnimation(tentaclerbases[aimedBase], false);
			}
		}
		
		aiming = false;
		extracted = false;
    }
    

    private void Start() {
		// Runs before the registed flags are cleared below; MaxTentacle keeps its value.
		OnLevelChangeCell(gameObject.GetComponent<ActiveCell> ().GetAvailableTentaclerCount());
		
        registed[0] = false;
        registed[1] = false;
        registed[2] = false;

        for (int j = 0; j < 3; j++) {
            SetActiveWithAnimation(tentaclerbases[j], false);
        }
        // availableTentacle starts at 0 and Start has just set MaxTentacle to 2 or 3, so the
        // setter runs and draws the idle tentacles.
        AvailableTentacle = MaxTentacle;

        // Integer arguments give an int from 0 to 358, used as a random starting spin.
        float rand = Random.Range(0, 359);
        randomrotation.transform.localRotation = Quaternion.Euler(0f, 0f, rand);

        mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>();
    }

    Mission mission;

    private void Update() {

        // Mission receives the count of bound tentacles every frame.
        mission.ChloryTentacler(tentaclers.Count);

        if (selected) {
            secondPos = gameObject.transform.position;
        }

        // Moving updates go to Focus, GameBoard and this object only after MoveCheck has seen a
        // position change.
        if (moving && selected) {
            GameObject.FindGameObjectWithTag("Focus").SendMessage("ChloryMovingUpdate", secondPos); 
            GameObject.FindGameObjectWithTag("GameBoard").SendMessage("ChloryMovingUpdate", secondPos);            
            gameObject.SendMessage("MovingGuideline");
        }
        // Example: MaxTentacle 3 with one tentacle out gives 2, which shows idle tentacles 0 and 1
        // and turns idle 1 by 180 degrees.
        if (!aiming && !selected) {
            AvailableTentacle = IdleCount();
        }

    }



    private int IdleCount() {
        return MaxTentacle - tentaclers.Count;
    }

    private void DoIdleAnimation(int freeCount) {
        if (freeCount == 0) {
            // With freeCount 0, every idle tentacle is hidden.
            for (int j = 0; j < 3; j++) {
                SetActiveWithAnimation(tentacleridle[j], false);
            }
        } else {
            for (int j = 0; j < 3; j++) {
                if (j + 1 <= freeCount) {
                    SetActiveWithAnimation(tentacleridle[j], true);
                } else {
                    SetActiveWithAnimation(tentacleridle[j], false);
                }
            }

            // Below three slots the third idle tentacle stays hidden even when freeCount is 3 or more.
            if (MaxTentacle < 3) {
                SetActiveWithAnimation(tentacleridle[2], false);
            }
        }

        // Any other count leaves idle 1 at its last rotation.
        if (freeCount == 2) {
            tentacleridle[1].transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        } else if (freeCount == 3) {
            tentacleridle[1].transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
        }
    }

    /// <summary>
    /// Receives an object[] of (tentacle GameObject, boxed float angle) and binds the tentacle to
    /// the base chosen in UIAngle, unless aimedBase is 3.
    /// </summary>
    private void ExtractAnimation(object[] objs) {
	    GameObject tentacle = (GameObject)objs[0];
	    float angle = (float)objs[1];

        // The tentacle joins the list even when aimedBase is 3, so IdleCount still falls.
        tentaclers.Add(tentacle);
	    extracted = true;
	    if(aimedBase != 3) {
			tentacle.GetComponent<Tentacler>().tentaclebase = tentaclerbases[aimedBase];
			tentacle.GetComponent<Tentacler>().tentaclebase.transform.localRotation = Quaternion.Euler(0, 0, angle);
			registed[aimedBase] = true;
		}
    }

    /// <summary>
    /// Clearing registed lets UIAngle hand this base out again, and removing the tentacle raises
    /// IdleCount.
    /// </summary>
    private void ReturnAnimation(GameObject tentacle) {
        // A tentacle matching no base falls through to base 0.
        int i = 0;

        if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[0]) {
            i = 0;
        } else if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[1]) {
            i = 1;
        } else if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[2]) {
            i = 2;
        }
        
        SetActiveWithAnimation(tentaclerbases[i], false);
        registed[i] = false;

        tentacle.GetComponent<Tentacler>().tentaclebase = null;
        tentaclers.Remove(tentacle);
    }

    /// <summary>
    /// The base is chosen only on the first call of an aim; while aiming stays true, later calls
    /// just turn it. Example: registed {true, false, false} picks base 1.
    /// </summary>
    private void UIAngle(float angle) {
        if (!aiming) {
            if (!registed[0]) {
                aimedBase = 0;
            } else if (!registed[1]) {
                aimedBase = 1;
            } else if (!registed[2]) {
                aimedBase = 2;
            } else {
                aimedBase = 3;
            }
        }

        if(aimedBase != 3)
		if(IdleCount() > 0) {
			SetActiveWithAnimation(tentaclerbases[aimedBase], true); 
			tentaclerbases[aimedBase].transform.localRotation = Quaternion.Euler(0f,0f,angle);
		}
		
        aiming = true;
    }

    private void OnLevelChangeCell(int l) {
	    // Level 3 gives three slots; any other level gives two. Either way slot 2 is free.
	    if(l == 3) {
		    registed[2] = false;
	        SetActiveWithAnimation(tentaclerbases[2], false);
		    // Only level 3 hides base 2 here; the other branch leaves base 2's animator state as
		    // it was.
		    MaxTentacle = 3;
	    } else {
		    registed[2] = false;
		    MaxTentacle = 2;
	    }
    }
    
    /// <summary>
    /// Each base and idle object needs an Animator with an "active" bool parameter, whose animation
    /// shows or hides the object.
    /// </summary>
    private void SetActiveWithAnimation(GameObject go, bool on) {
	    go.GetComponent<Animator>().SetBool("active", on);
    }
}
