/*
 * Pulses a pooled sprite: PlayScaleUp grows its scale from 1 to 2 over duration, then shrinks it
 * back to 1 over another duration. The scale changes only every updateRate seconds, and only while
 * unpaused.
 */
using UnityEngine;

public class CoreAnimation : PausibleBehaviour, IPool {
	tk2dSprite sprite;
	
	bool inverseScale = false;
	bool onScale = false;
	float timeSum = 0;
	
	public float duration = 0.25f;
	public float updateRate = 0.05f;
	public float updateSum = 0;
	
	void Awake() {
		sprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void Start() {
	}

	protected override void PausibleUpdate () {
		if(onScale) {
			timeSum += Time.deltaTime;
			updateSum += Time.deltaTime;
			
			// Changes come in steps, e.g. a rate of 0.05 gives about 20 scale changes per second.
			if(updateRate <= updateSum) {
				updateSum -= updateRate;
				
				if(inverseScale == false) {
					float scale = Mathf.Lerp(1, 2, timeSum/duration);
					sprite.scale = new Vector3(scale, scale, 1);
					
					if(timeSum >= duration) {
						// Carrying the overshoot over keeps the shrink phase aligned with real
						// time.
						timeSum -= duration;
						inverseScale = true;
					}
				}
				else {
					float scale = Mathf.Lerp(2, 1, timeSum/duration);
					sprite.scale = new Vector3(scale, scale, 1);
					
					if(timeSum >= duration) {
						onScale = false;
					}
				}
			}
		}
	}
	
	public void PlayScaleUp() {
		timeSum = 0;
		updateSum = 0;
		onScale = true;
		inverseScale = false;
	}

	public void OnPoolActive() {
		sprite.scale = new Vector3(1, 1, 1);
	}
	
	/// <summary>
	/// Stops any pulse; OnPoolActive resets the scale to 1 when the object is reused.
	/// </summary>
	public void OnPoolDeactive() {
		onScale = false;
	}
}
