using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	public float titleDelay;															//	타이틀 노출 시간
	public TitleText title;																//	타이틀 텍스트
	public CameraFade fadeCam;															//	타이틀 숨김 효과
	public bool	onloading = true;
	bool ondelay = true;
	
	public static Splash instance = null;

	void Awake(){
		instance = this;
		onloading = true;
		ondelay = true;
	}
	
	IEnumerator Start () {
		// Past 6 seconds, loading counts as complete even if nothing else calls CompleteLoading.
		Invoke("CompleteLoading", 6.0f);//	게임 로딩 타임아웃 시간 
		
		title.RefreshTexture();																//	실행 시점 이미지에 이펙트 입힘
		yield return new WaitForSeconds(0.5f);												//	0.5초 대기
		fadeCam.FadeIn();
		yield return new WaitForSeconds(titleDelay);										//	타이틀 대기
		// The scene changes only after both the title delay and loading have ended.
		ondelay = false;
	}
	
	void Update () {
		//	게임 초기화 완료
		if(!ondelay && !onloading)
			WindowManager.Instance.LoadLevel("StageSelection");								//	로딩 완료, 스테이지 선택화면
	}
	
	public void CompleteLoading(){														//	게임 로딩 타임 아웃
		onloading = false;
	}
}
