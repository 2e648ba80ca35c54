/*
 * Shows an occupation seed value as text on an attached tk2dTextMesh, and does nothing when there
 * is none.
 */
using UnityEngine;

public class InActiveCellOccupy : MonoBehaviour {

    private tk2dTextMesh textMesh;

    // Use this for initialization
    void Start() {
        if (gameObject.GetComponent<tk2dTextMesh>() != null) {
            textMesh = gameObject.GetComponent<tk2dTextMesh>();
        }
    }

    public void OnOccupySeedChange(int seed) {
        if (textMesh != null) {
            // Joining with an empty string gives the decimal text.
            textMesh.text = seed + "";
        }
    }
}
