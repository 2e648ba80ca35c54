/*
 * Moves this object to the given x and y, with z fixed at -2.
 */
using UnityEngine;

public class ChloryFocus : MonoBehaviour {
	Vector3 pos;

	void ChloryMovingUpdate(Vector3 updatepos)
	{
		pos = new Vector3 (updatepos.x, updatepos.y, -2.0f);

		this.gameObject.transform.position = pos;
	}

}
