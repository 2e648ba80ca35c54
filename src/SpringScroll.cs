/*
 * Scrolls the level-selection map horizontally and keeps parallax layers and level UIs in step
 * with the camera. Awake picks a zoom rate from the screen aspect ratio and sizes the cameras with
 * it. Start jumps the camera to the last played level. Each Update moves every parallax layer by
 * its own rate and detects when the camera crosses into a new 1920-unit page, so that the UIs for
 * that page can be spawned. RockFocus glides the camera to a chapter's rock and only then starts
 * that chapter's rock animation.
 */
using UnityEngine;
using System.Collections;

public class SpringScroll : MonoBehaviour {
	public LevelSelection levelSelection;
	public float iphonerate;
	public float ipadrate;
	public movePanel[] mp;
	public Camera[] resizecamera;
	public StageSelectionRockAnimation chapterData;
	public Transform mCameraTransform;

	/// <summary>
	/// Zoom factor chosen in Awake. Cameras get an orthographicSize of 1/rate, and StartFocus
	/// scales the level position by it.
	/// </summary>
	float rate;
	/// <summary>
	/// Zero-based index of the 1920-unit page the camera is on. SpawnLevelUisAtView receives it
	/// plus one.
	/// </summary>
	int viewPoint;
	
	void Awake(){
		// For example, 1024x768 gives 1.33, which uses ipadrate. 960x640 gives 1.5, which uses
		// iphonerate. 1136x640 gives 1.775, which uses rate 1.
		float aspectRate = (float)Screen.width/(float)Screen.height;
		if(aspectRate < 1.49){
			rate=ipadrate;
		}
		else if(1.49 <= aspectRate && aspectRate < 1.59){
			rate=iphonerate;
		}
		else{
			rate=1;
		}
		for(int i=0; i<resizecamera.Length; i++){
			// With rate 2 the size is 0.5. Rate must not be zero.
			resizecamera[i].orthographicSize = 1/rate;
		}
	}

	void Start() {
		// Start runs after every Awake, so rate is already chosen when StartFocus scales by it.
		StartFocus(PreferencesManager.GetLastPlayLevel());
	}

	void Update () {
		// View Position
		float xMap = mCameraTransform.localPosition.x;

		for( int i=0; i<mp.Length; i++ ){
			// Each layer's x is the camera x times the layer's moverate. Y and z are reset to 0.
			mp[i].go.localPosition = new Vector3( xMap * mp[i].moverate,
			                                    0f, 0f );
		}

		// Page boundaries sit at x = 960, 2880 and so on. For example, x 0 gives 960/1920 = 0.5,
		// truncated to 0. X 2000 gives 2960/1920 = 1.54, truncated to 1.
		int viewIndex = (int)((xMap + 960f) / 1920f);
		if( viewPoint != viewIndex ) {
			// The call runs before the field is updated, so it sees the previous page as well as
			// the new one.
			levelSelection.SpawnLevelUisAtView(viewPoint + 1, viewIndex + 1);
			viewPoint = viewIndex;
		}
	}

	void StartFocus(int level) {
		// The camera uses the level position scaled by rate. The layers use the unscaled position
		// times their moverate until the next Update recomputes them from the camera x.
		mCameraTransform.localPosition = new Vector3(GetLevelPosition(level) * rate, 0, 0);

		for( int i=0; i<mp.Length; i++ ){
			mp[i].go.transform.localPosition = new Vector3(GetLevelPosition(level) * mp[i].moverate, 0, 0);
		}

		viewPoint = (int)((mCameraTransform.localPosition.x + 960f) / 1920f);
		// The first spawn passes -1 as the previous page. chapterData is prepared after the UIs
		// exist.
		levelSelection.SpawnLevelUisAtView(-1, viewPoint + 1);
		chapterData.StartSetting();
	}

	public void RockFocus(int chapter) {
		// Starting by string name lets StopCoroutine("ApproachToRockPosition") halt it. Each call
		// starts a new instance alongside any that is already running.
		StartCoroutine("ApproachToRockPosition", chapter);
	}

	IEnumerator ApproachToRockPosition(int chapter) {
		float origin = mCameraTransform.localPosition.x;
		float destination = GetRockPosition(chapter);
		float fracX = origin;
		while(true) {
			// Yielding first means the camera starts moving on the next frame.
			yield return null;
			
			// Each frame closes 20% of the remaining gap. For example, from 0 toward 1120 the
			// steps reach 224, then 403.2, and so on. Once within 10 units the camera snaps to the
			// destination.
			fracX = Mathf.Lerp(fracX, destination, 0.2f);
			mCameraTransform.localPosition = new Vector3(fracX, 0, 0);
			if(Mathf.Abs(destination - fracX) < 10) {
				mCameraTransform.localPosition = new Vector3(destination, 0, 0);
				break;
			}
		}
		chapterData.StartRockAnim(chapter);
	}
		
	float GetRockPosition(int chapter) {
		// The rock positions equal the positions of levels 16, 31, 46, 61, 76 and 91 in
		// GetLevelPosition. Any other chapter gets 10000.
		if(chapter == 1) return 1120;
		if(chapter == 2) return 3031;
		if(chapter == 3) return 4954;
		if(chapter == 4) return 6835;
		if(chapter == 5) return 8755;
		if(chapter == 6) return 10726;
		return 10000;
	}

	float GetLevelPosition(int level) {
		// The map path winds, so positions do not rise steadily; level 12 at 284 sits left of
		// level 11 at 377. Every level below 10, including 0 and negatives, shares 100. Every
		// level from 103 up shares 11840.
		if(level < 10)				return 100;
		else if(level == 10)		return 191;
		else if(level == 11)		return 377;
		else if(level == 12)		return 284;
		else if(level == 13)		return 424;
		else if(level == 14)		return 680;
		else if(level == 15)		return 847;
		else if(level == 16)		return 1120;
		else if(level == 17)		return 1312;
		else if(level == 18)		return 1575;
		else if(level == 19)		return 1629;
		else if(level == 20)		return 1350;
		else if(level == 21)		return 1372;
		else if(level == 22)		return 1395;
		else if(level == 23)		return 1684;
		else if(level == 24)		return 1925;
		else if(level == 25)		return 1954;
		else if(level == 26)		return 1899;
		else if(level == 27)		return 2144;
		else if(level == 28)		return 2332;
		else if(level == 29)		return 2314;
		else if(level == 30)		return 2571;
		else if(level == 31)		return 3031;
		else if(level == 32)		return 3323;
		else if(level == 33)		return 3632;
		else if(level == 34)		return 3940;
		else if(level == 35)		return 4256;
		else if(level == 36)		return 4550;
		else if(level == 37)		return 4297;
		else if(level == 38)		return 3965;
		else if(level == 39)		return 3682;
		else if(level == 40)		return 3370;
		else if(level == 41)		return 3251;
		else if(level == 42)		return 3590;
		else if(level == 43)		return 3914;
		else if(level == 44)		return 4232;
		else if(level == 45)		return 4600;
		else if(level == 46)		return 4954;
		else if(level == 47)		return 5251;
		else if(level == 48)		return 5557;
		else if(level == 49)		return 5840;
		else if(level == 50)		return 6150;
		else if(level == 51)		return 6158;
		else if(level == 52)		return 5873;
		else if(level == 53)		return 5557;
		else if(level == 54)		return 5270;
		else if(level == 55)		return 5013;
		else if(level == 56)		return 5237;
		else if(level == 57)		return 5580;
		else if(level == 58)		return 5927;
		else if(level == 59)		return 6253;
		else if(level == 60)		return 6558;
		else if(level == 61)		return 6835;
		else if(level == 62)		return 7102;
		else if(level == 63)		return 7268;
		else if(level == 64)		return 7544;
		else if(level == 65)		return 7508;
		else if(level == 66)		return 7266;
		else if(level == 67)		return 7323;
		else if(level == 68)		return 7623;
		else if(level == 69)		return 7845;
		else if(level == 70)		return 8092;
		else if(level == 71)		return 8377;
		else if(level == 72)		return 8134;
		else if(level == 73)		return 7982;
		else if(level == 74)		return 8280;
		else if(level == 75)		return 8498;
		else if(level == 76)		return 8755;
		else if(level == 77)		return 8956;
		else if(level == 78)		return 9176;
		else if(level == 79)		return 9478;
		else if(level == 80)		return 9792;
		else if(level == 81)		return 10062;
		else if(level == 82)		return 10062;
		else if(level == 83)		return 9782;
		else if(level == 84)		return 9455;
		else if(level == 85)		return 9181;
		else if(level == 86)		return 9211;
		else if(level == 87)		return 9533;
		else if(level == 88)		return 9815;
		else if(level == 89)		return 10134;
		else if(level == 90)		return 10424;
		else if(level == 91)		return 10726;
		else if(level == 92)		return 11008;
		else if(level == 93)		return 11289;
		else if(level == 94)		return 11124;
		else if(level == 95)		return 10887;
		else if(level == 96)		return 11093;
		else if(level == 97)		return 11406;
		else if(level == 98)		return 11620;
		else if(level == 99)		return 11840;
		else if(level == 100)		return 11750;
		else if(level == 101)		return 11520;
		else if(level == 102)		return 11610;
		else if(level >= 103)		return 11840;

		return 0;
	}

}
