/*
 * Assigns the configured material to the particle renderer at start; ignores level changes.
 */
using UnityEngine;

public class CellBubble : MonoBehaviour {
	public Material particletexture;

	void Start () {
		this.GetComponent<ParticleSystem>().GetComponent<Renderer>().material = particletexture;
	}
	
	public void OnLevelChange(int level)
	{
	}
}
