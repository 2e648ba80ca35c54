/*
 * Single-slot version of the tentacle base logic, with one base, one idle tentacle and a count of
 * tentacles out. ExtractAnimation adds a tentacle and counts up, ReturnAnimation removes one and
 * counts down, and Update shows the idle tentacle only while the count is zero. The registed flag
 * records whether the base is bound.
 */
using UnityEngine;
using System.Collections.Generic;

public class Greasy : MonoBehaviour {
    public List<GameObject> tentaclers = new List<GameObject>();
    public GameObject randomrotation;

    private bool[] registed = new bool[1];

    public GameObject[] tentaclerbases = new GameObject[1];
    public GameObject[] tentacleridle = new GameObject[1];

    private int presenttentacler;
  
    void Start() {
        SetActiveWithAnimation(tentaclerbases[0], false);
        presenttentacler = 0;

        // Integer arguments give 0 to 358 degrees of random starting spin.
        float rand = Random.Range(0, 359);
        randomrotation.transform.localRotation = Quaternion.Euler(0f, 0f, rand);
    }

    /// <summary>
    /// The animator bool is set every frame, not only when it changes.
    /// </summary>
    void Update() {

        if (presenttentacler == 0) {
            SetActiveWithAnimation(tentacleridle[0], true);
        } else {
            SetActiveWithAnimation(tentacleridle[0], false);
        }
    }

    private void ExtractAnimation(object[] objs) {
	    GameObject tentacle = (GameObject)objs[0];
	    float angle = (float)objs[1];

        tentaclers.Add(tentacle);

        // Only the first tentacle takes and turns the base; later tentacles leave tentaclebase unset.
        if (!registed[0]) {
            SetActiveWithAnimation(tentaclerbases[0], true);
            tentacle.GetComponent<Tentacler>().tentaclebase = tentaclerbases[0];
            tentacle.GetComponent<Tentacler>().tentaclebase.transform.localRotation = Quaternion.Euler(0, 0, angle);
            registed[0] = true;
        }
        presenttentacler++;
    }


    /// <summary>
    /// The base is freed only for the tentacle bound to it, but the count drops for every returned
    /// tentacle.
    /// </summary>
    private void ReturnAnimation(GameObject tentacle) {
        if (tentacle.GetComponent<Tentacler>().tentaclebase == tentaclerbases[0]) {
            SetActiveWithAnimation(tentaclerbases[0], false);
            registed[0] = false;
        }

        tentacle.GetComponent<Tentacler>().tentaclebase = null;
        tentaclers.Remove(tentacle);
        presenttentacler--;
    }
    
    /// <summary>
    /// The level-change message is accepted and ignored, so the slot count stays at one.
    /// </summary>
    private void OnLevelChangeCell(int l) {
    }
    
    private void SetActiveWithAnimation(GameObject go, bool on) {
	    go.GetComponent<Animator>().SetBool("active", on);
    }
}
