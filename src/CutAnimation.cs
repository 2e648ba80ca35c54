/*
 * Draws the swipe-cut visuals. Mouse down records the start point and shows a start marker, drag
 * stretches a path sprite toward the pointer, and mouse up plays a sound and sets isCutting. While
 * isCutting is set, PausibleUpdate moves an animator along the line for cuttingDelay seconds and
 * then dismissAni destroys the visuals. Visuals appear only when the start point's x lies right of
 * edge, which is read from locater.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class CutAnimation : PausibleBehaviour {
	public tk2dSprite	cutStartAniPrefab;
	public tk2dSprite	cutPathPrefab;
	public tk2dSpriteAnimator 	cuttingAniPrefab;

	Line2 mouseDragLine = Line2.zero;
	public bool				isMouseDown = false;
	tk2dSprite				cutStartAni;
	tk2dSprite				cutPathSprite;
	tk2dSpriteAnimator 		cuttingAniSprite;
	float					cutPathWidth;
	bool isCutting=false;
	float timeSum=0;
	public float axisZ = 0.2f;
	public float cuttingDelay = 0.5f;
	public AudioClip soundCutting;
	public GameObject locater;

	float edge;

	void Start () {
		// The prefab's native width, used later to stretch the path to the drag length.
		cutPathWidth = cutPathPrefab.GetBounds().size.x;		// cut path sprite defaultWidth

		edge = locater.transform.position.x;

		if(StaticManager.gameType == GameType.Stage) {
			// Rereads locater after these delays, so its later positions move the edge; Stage mode
			// checks at 10 and 20 seconds, other modes at 5.
			Invoke ("UpdateLocation", 10); 
			Invoke ("UpdateLocation", 20); 
		}
		else {
			Invoke ("UpdateLocation", 5); 
		}
	}

	void UpdateLocation() {
		edge = locater.transform.position.x;
	}

	protected override void PausibleUpdate () {
		if(isCutting)
		showCuttingAni ();		
	}
	void jyOnMouseDown (Vector3 pos)
	{
		isMouseDown = true;
		mouseDragLine.pos1 = mouseDragLine.pos2 = pos;
		
		showCutStartAni ();
	}

	void jyOnMouseUp (Vector3 pos)
	{
		timeSum=0;
		isMouseDown = false;
		isCutting=true;
		dismissCutStartAni();

		if(soundCutting!=null){
			AudioManager.instance.PlayEffect(soundCutting);
		}
	}

	void jyOnMouseDrag (Vector3 pos)
	{
		mouseDragLine.pos2 = pos;
		
		drawCutPath ();
	}

	void showCuttingAni()
	{
		if(mouseDragLine.pos1.x>edge)
		{
			// A zero-length drag clears the visuals at once instead of animating.
			if (mouseDragLine.Distance()<=0)
			{
				dismissAni();
				return;
			}

			if (cuttingAniSprite == null)
			{
				// The first frame only spawns the animator at the start point, rotated along the
				// line; movement begins on the next frame.
				cuttingAniSprite = (tk2dSpriteAnimator)Instantiate(cuttingAniPrefab, Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ), Quaternion.Euler(0, 0, mouseDragLine.Angle()));
			}
			else{
				float dt = Time.deltaTime;
				
				timeSum += dt;
				// Each frame covers dt/cuttingDelay of the line, e.g. length 4, delay 0.5 and dt
				// 0.02 move it 0.16, so the whole line takes about cuttingDelay seconds.
				float dist = mouseDragLine.Distance() * (dt / cuttingDelay);
				float addX = dist * mouseDragLine.Cos();
				float addY = dist * mouseDragLine.Sin();
				
				Vector3 pos = cuttingAniSprite.transform.position;
				cuttingAniSprite.transform.position = pos + new Vector3(addX, addY, 0);
			}
			if (timeSum > cuttingDelay)
			{
				isCutting=false;
				dismissAni();
			}
		}
	}

	public void dismissAni()
	{
		isMouseDown = false;
        // Destroy cut path.
		if( cutPathSprite != null ) {
            Destroy(cutPathSprite.gameObject);
		}
		if (cuttingAniSprite!=null)
		{
			Destroy(cuttingAniSprite.gameObject);
		}
		
		cutPathSprite = null;
		cuttingAniSprite = null;
	}
	void dismissCutStartAni() {
		if( cutStartAni != null ) {
			// The field is cleared before Destroy, so a null check sees the marker as gone at
			// once.
			GameObject go = cutStartAni.gameObject;
			cutStartAni = null;
			Destroy(go);
		}
	}
	void showCutStartAni() {
		// Only one start marker exists at a time, and it is parented to this object.
		if (cutStartAni == null && mouseDragLine.pos1.x>edge) {
			cutStartAni = Instantiate(cutStartAniPrefab) as tk2dSprite;
			cutStartAni.transform.parent = transform;
			cutStartAni.transform.position = Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ);
		}
	}
	void drawCutPath() {
		if (mouseDragLine.pos1.x>edge)
		{
			if (cutPathSprite == null) {
				cutPathSprite = Instantiate(cutPathPrefab) as tk2dSprite;
			}
			
			cutPathSprite.transform.position = Utils.vector2to3(mouseDragLine.pos1, transform.position.z + axisZ);
			// Scaling x by distance over native width stretches the sprite to the drag, e.g. width
			// 2 and drag 5 give scale 2.5.
			cutPathSprite.transform.localScale = new Vector3(mouseDragLine.Distance() / cutPathWidth, 1, 1);
			cutPathSprite.transform.rotation = Quaternion.Euler(0, 0, mouseDragLine.Angle());
		}
	}

}
