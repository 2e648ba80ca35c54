/*
 * Shows a blade animation that follows the mouse while the left button is held, rotated toward the
 * direction moved since the last frame. It is hidden on release and on any frame with no movement.
 */
using UnityEngine;

public class MouseCut : PausibleBehaviour {
	tk2dSpriteAnimator ani;

	bool isMouseDown = false;
	
	Vector3 preMousePos = Vector3.zero;
	Vector3 mousePos = Vector3.zero;

	void Start () {
		ani = this.gameObject.GetComponent<tk2dSpriteAnimator>();
		GetComponent<Renderer>().enabled = false;
	}

	protected override void PausibleUpdate () {
		if (Input.GetMouseButtonDown(0))
		{
			isMouseDown = true;
			ani.Play();
			mousePos = Input.mousePosition;
			mousePos = Camera.main.ScreenToWorldPoint(mousePos);
			// Forcing z keeps the sprite in its own plane after the screen-to-world conversion.
			mousePos.z = transform.position.z;
		} else if(Input.GetMouseButtonUp(0)) {
			GetComponent<Renderer>().enabled = false;
			isMouseDown = false;
			ani.Stop();
		}

		if(isMouseDown) {
			// On the press frame mousePos was just set, so the first delta is zero and the sprite
			// stays hidden.
			preMousePos = mousePos;
			mousePos = Input.mousePosition;
			mousePos = Camera.main.ScreenToWorldPoint(mousePos);
			mousePos.z = transform.position.z;

			float dx = mousePos.x - preMousePos.x;
			float dy = mousePos.y - preMousePos.y;
			
			if(dx == 0 && dy == 0) {
				GetComponent<Renderer>().enabled = false;
				return;
			}

			// Atan2 in degrees, e.g. dx 1 and dy 1 give a 45 degree rotation.
			float angle = Mathf.Atan2(dy, dx) * 180 / Mathf.PI;
			transform.rotation = Quaternion.Euler(0, 0, angle);
			GetComponent<Renderer>().enabled = true;

			ani.transform.position = mousePos;

			if(ani.Paused)
				ani.Play();
		}
	}
}
