/*
 * Highlights a cell when it is selected and resets it when it is unselected. OnSelect acts only
 * when the GameBoard's CutAnimation exists and the mouse is not held. It then plays a random
 * select sound, scales every object in objs by multipler, and moves the FocusCell marker to this
 * cell and replays it, unless onfocus or onthiscell is already set. OnUnselect restores unit scale
 * and parks the marker at (5, 5, -2). FocusLocation sets onthiscell, which blocks the marker move
 * while it is true.
 */
using UnityEngine;

public class CellSelectEffect : MonoBehaviour {
    public GameObject[] objs;
    public AudioClip[] soundCellSelect;
    public float multipler = 1f;

    private GameObject focus;
    private bool onfocus = false;
    private bool onthiscell = false;

    void Start()
    {
        focus = GameObject.FindGameObjectWithTag("FocusCell");
    }

    public void OnSelect() {
        GameObject gameBoardObj = GameObject.FindGameObjectWithTag("GameBoard");
        CutAnimation cutAnimation = gameBoardObj == null ? null : gameBoardObj.GetComponent<CutAnimation>();
        if(cutAnimation != null && !cutAnimation.isMouseDown) {
	        if (soundCellSelect != null && soundCellSelect.Length > 0) {
		        // Random.Range with ints excludes the upper bound, so index runs from 0 to
		        // Length+2 and every value past the end falls back to the last clip. With 2 clips,
		        // index 0 picks clip 0 and indexes 1 to 4 pick clip 1, four chances in five.
		        int index = UnityEngine.Random.Range(0, soundCellSelect.Length+3);
		        if(index < soundCellSelect.Length) {
			        AudioManager.instance.PlayEffect(soundCellSelect[index]);
		        } else {
			        AudioManager.instance.PlayEffect(soundCellSelect[soundCellSelect.Length-1]);
		        }
	        }

	        foreach(GameObject curObj in objs) {
	            curObj.transform.localScale = new Vector3(multipler, multipler, 1f);
	        }

	        if(!onfocus && !onthiscell) {
                // The marker move is skipped while the object tagged Focus sits at x 5.
                if (GameObject.FindGameObjectWithTag("Focus").transform.position.x != 5) {
                    focus.transform.position = new Vector3(transform.localPosition.x, transform.localPosition.y, -2);
                    focus.GetComponent<Animation>().Stop();
                    focus.GetComponent<Animation>().Play();
                    onfocus = true;
                }
            }
        }
    }

    public void OnUnselect() {
        foreach(GameObject curObj in objs) {
            curObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        focus.transform.position = new Vector3(5, 5, -2);

        onfocus = false;
    }

    /// <summary>
    /// Expects two boxed floats; unboxing anything else throws InvalidCastException. Exact float
    /// equality against the world position decides the match.
    /// </summary>
    private void FocusLocation(object[] objs) {
        float x = (float)objs[0];
        float y = (float)objs[1];

        if((x == transform.position.x) && (y == transform.position.y)) {
            onthiscell = true;
        } else {
            onthiscell = false;
        }
    }
}
