/*
 * With a pivotPanel, the particle renderer joins that panel's sorting layer with render queue
 * startingRenderQueue + orderInLayer (3000 + 2 gives 3002). Otherwise it uses sortingLayerName and
 * orderInLayer as its sorting order.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour {
	
	public string sortingLayerName;
    public int orderInLayer;
	public UIPanel pivotPanel;
	
	void OnEnable () {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = (pivotPanel != null) ? pivotPanel.sortingLayerName : sortingLayerName;
		if(pivotPanel != null)
		{
			GetComponent<ParticleSystem>().GetComponent<Renderer>().material.renderQueue = pivotPanel.startingRenderQueue + orderInLayer;
		}
		else
		{
			GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = orderInLayer;
		}
	}
}
