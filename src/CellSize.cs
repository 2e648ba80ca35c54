/*
 * Scales the object when a level change message arrives: 3 and 2 use their own sizes, any other
 * value uses level1Size, and z stays 1.
 */
using UnityEngine;

public class CellSize : MonoBehaviour {

	public float level1Size = 0.95f;
	public float level2Size = 1.2f;
	public float level3Size = 1.35f;

	void OnLevelChange(int l) {
		if(l == 3) 
			transform.localScale = new Vector3(level3Size, level3Size, 1f);
		else if(l == 2)
			transform.localScale = new Vector3(level2Size, level2Size, 1f);
		else
			transform.localScale = new Vector3(level1Size, level1Size, 1f);
	}
}
