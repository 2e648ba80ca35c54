/*
 * Shows the seed count of the CellBase two parents up in a tk2d text mesh, polling GetSeed each
 * frame and committing new text only on the first frame or a change.
 */
using UnityEngine;

public class SeedUpdate : MonoBehaviour {
	int seed;
	CellBase cell;
	tk2dTextMesh textMesh;
	bool updateFlag=true;
	// Use this for initialization
	void Start () {
		
	
		GameObject cellObj = Utils.getParentObj( Utils.getParentObj (this.gameObject));
		cell = cellObj.GetComponent<CellBase> ();
		textMesh = GetComponent<tk2dTextMesh> ();
	}
	
	// Update is called once per frame
	void Update () {
		int cellSeed = cell.GetSeed ();
		if (seed != cellSeed) {
			updateFlag=true;
		}
		if(updateFlag){
			textMesh.text = cellSeed+string.Empty;
			textMesh.Commit ();
			seed=cellSeed;
			updateFlag=false;
		}
	}
}
