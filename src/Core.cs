/*
 * Wraps a core GameObject together with its CoreAnimation. Setting isContainSeed to true plays the
 * scale-up animation every time it is set, and ShowCore changes the Renderer only when its state
 * differs. reverseDistance is stored for callers.
 */
using UnityEngine;

public class Core {

    public GameObject core;
    public CoreAnimation coreAni;
    public float reverseDistance;

    private bool _isContainSeed = false;

    public bool isContainSeed {
        get {
			return _isContainSeed;
		}
		set {
		    _isContainSeed = value;
	        if (value) {
	            coreAni.PlayScaleUp();
		    }
		}
	}


    public Core(GameObject core, float reverseDistance) {
        this.core = core;
        // If the object has no CoreAnimation, coreAni is left null.
        this.coreAni = core.GetComponent<CoreAnimation>();
        this.reverseDistance = reverseDistance;
    }
    
    public void ShowCore(bool isShow) {
	    if (isShow) {
	        if(!core.GetComponent<Renderer>().enabled) {
	            core.GetComponent<Renderer>().enabled = true;
	        }	            
	    } else {
	        if(core.GetComponent<Renderer>().enabled) {
	            core.GetComponent<Renderer>().enabled = false;
	        }
	    }
    }
}
