/*
 * Shows a cell's seed count on the tk2dTextMesh of the same GameObject, with negative values shown
 * as zero.
 */
using UnityEngine;

public class ActiveCellSeed : MonoBehaviour
{
    tk2dTextMesh tk2dtextMesh;

    void Awake() {
        if (gameObject.GetComponent<tk2dTextMesh>() != null) {
            tk2dtextMesh = gameObject.GetComponent<tk2dTextMesh>();
        }
    }

    public void OnSeedChange(int seed) {
        if (tk2dtextMesh != null) {
            tk2dtextMesh.text = Mathf.Max(seed,0) + string.Empty;
        }
    }
}
