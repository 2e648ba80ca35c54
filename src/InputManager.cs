using UnityEngine;

/// <summary>
/// Turns the mouse (or a touch) into the board's jyOnMouse* messages, each with the world point of
/// the pointer. A press on a cell or switch (layer 24) captures it for the rest of the gesture; a
/// press on a wall (layer 18) reaches the wall only while a break-wall skill is armed on it; any
/// other press is a cut gesture sent to the GameBoard object.
/// </summary>
public class InputManager : MonoBehaviour {
	public GameBoard gameBoard;
	public Camera cam;

	const int CELL_LAYER = 24;
	const int WALL_LAYER = 18;

	// Round start sends PuaseInput(true) and PlayStart sends false, so input starts stopped.
	bool isPause = true;
	GameObject pressed = null;	// receiver of Drag/Up for the gesture in progress
	bool onCell = false;		// the gesture started on a cell or switch
	GameObject hover = null;	// the cell or switch under the pointer while dragging from a cell

	void Start()
	{
		if(cam == null)
			cam = Camera.main;
		if(gameBoard == null)
			gameBoard = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	void Update()
	{
		if(isPause || cam == null)
			return;

		// z is the camera's own plane, in front of the colliders, so a ray along +Z from it hits them.
		Vector3 mouse = Input.mousePosition;
		Vector3 pos = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 0));

		if(Input.GetMouseButtonDown(0))
			Press(pos);
		else if(Input.GetMouseButton(0) && pressed != null)
			Drag(pos);

		if(Input.GetMouseButtonUp(0))
			Release(pos);
	}

	void Press(Vector3 pos)
	{
		Drop();

		GameObject target = HitObject(pos, 1 << CELL_LAYER);
		if(target != null) {
			pressed = target;
			onCell = true;
			// DrawGuideLine sends UIAngle to selectedObj, so it is set before the first drag.
			if(target.GetComponent<CellBase>() != null)
				gameBoard.selectedObj = target;
			gameBoard.SetRadius(true);
			target.SendMessage("ChlorySelected", SendMessageOptions.DontRequireReceiver);
			target.SendMessage("jyOnMouseDown", pos, SendMessageOptions.DontRequireReceiver);
			Hover(target, pos);
			return;
		}

		target = HitObject(pos, 1 << WALL_LAYER);
		BuffManager buff = target != null ? target.GetComponent<BuffManager>() : null;
		if(buff != null && buff.isOnSelecBuff) {
			pressed = target;
			target.SendMessage("jyOnMouseDown", pos, SendMessageOptions.DontRequireReceiver);
			return;
		}

		pressed = gameBoard.gameObject;
		pressed.SendMessage("jyOnMouseDown", pos, SendMessageOptions.DontRequireReceiver);
	}

	void Drag(Vector3 pos)
	{
		// GameBoard has no jyOnMouseDrag (only CutAnimation beside it has), hence DontRequireReceiver.
		pressed.SendMessage("jyOnMouseDrag", pos, SendMessageOptions.DontRequireReceiver);
		if(onCell)
			Hover(HitObject(pos, 1 << CELL_LAYER), pos);
	}

	void Release(Vector3 pos)
	{
		if(pressed == null) {
			Drop();
			return;
		}
		GameObject target = pressed;
		bool wasCell = onCell;
		pressed = null;
		onCell = false;

		target.SendMessage("jyOnMouseUp", pos, SendMessageOptions.DontRequireReceiver);
		if(wasCell) {
			target.SendMessage("ChloryUnselected", SendMessageOptions.DontRequireReceiver);
			// After the up, whose link ray still uses the pressed radius.
			gameBoard.SetRadius(false);
		}
		Hover(null, pos);
	}

	/// <summary>
	/// Sends jyOnMouseExit to the cell left and jyOnMouseOver to the cell entered.
	/// </summary>
	void Hover(GameObject obj, Vector3 pos)
	{
		if(obj == hover)
			return;
		if(hover != null)
			hover.SendMessage("jyOnMouseExit", pos, SendMessageOptions.DontRequireReceiver);
		hover = obj;
		if(hover != null)
			hover.SendMessage("jyOnMouseOver", pos, SendMessageOptions.DontRequireReceiver);
	}

	GameObject HitObject(Vector3 pos, int layerMask)
	{
		RaycastHit hit;
		if(Physics.Raycast(new Ray(pos, Vector3.forward), out hit, Mathf.Infinity, layerMask))
			return hit.collider.gameObject;
		return null;
	}

	/// <summary>
	/// Drops a gesture in progress without its up: no link and no cut happen.
	/// </summary>
	void Drop()
	{
		Vector3 pos = hover != null ? hover.transform.position : Vector3.zero;
		Hover(null, pos);
		if(pressed == null)
			return;

		if(onCell) {
			pressed.SendMessage("ChloryUnselected", SendMessageOptions.DontRequireReceiver);
			ActiveCell cell = pressed.GetComponent<ActiveCell>();
			if(cell != null)
				cell.onDrawGuide = false;
			gameBoard.SetRadius(false);
			gameBoard.RemoveGuideLine();
		}
		else if(pressed == gameBoard.gameObject) {
			// Clears the cut path; CellSelectEffect shows no highlight while a cut is pressed.
			CutAnimation cut = pressed.GetComponent<CutAnimation>();
			if(cut != null)
				cut.dismissAni();
			pressed.SendMessage("dismissCutStartAni", SendMessageOptions.DontRequireReceiver);
		}
		pressed = null;
		onCell = false;
	}

	/// <summary>
	/// Sent by GameManager and ChallengeManager (spelt so): true stops input and drops a gesture in
	/// progress, false accepts input again.
	/// </summary>
	public void PuaseInput(bool isPause)
	{
		this.isPause = isPause;
		if(isPause)
			Drop();
	}

	/// <summary>
	/// Sent to the object tagged Touchable at the end of a round: clears the current selection.
	/// </summary>
	public void OnUnselect()
	{
		Drop();
		if(gameBoard != null)
			gameBoard.selectedObj = null;
	}
}
