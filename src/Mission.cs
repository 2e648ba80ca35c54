/*
 * Keeps pass/fail flags for numbered missions in four static bool arrays and reports each newly
 * met mission to a Missionpanel by calling ShowPanel with a three-digit code string. Gameplay code
 * calls the event methods (UseSkill, CellChange, Link, Cut, Reverse and the attack methods) as
 * things happen. GameEnd then settles the time, seed and board results, and SendToPanel replays
 * every true flag. The arrays and counters are static, so all instances share them; Start resets
 * them for a new game, except TimeMission, which GameEnd clears, and neutnum, which only SetNeut
 * sets. MissionConfirm maps a code back to its flag.
 */
using UnityEngine;

public class Mission : MonoBehaviour {
	[HideInInspector]
	public Missionpanel panel;//미션 패널스크립트
	//미션 완료 확인용 bool 값
	static bool[] PrimeMission = new bool[9];//기본 미션 9개
	static bool[] TimeMission = new bool[13];//시간 미션 13개
	static bool[] SkillMission = new bool[8];//스킬 미션 8개
	/// <summary>
	/// Slots do not follow code order: 0–2 are 301–303, 3–6 are 401–404, 7–8 are 501–502, 14–17 are
	/// 503–506, 9 is 601, 10–13 are 701–704, 23 is 705, 22 is 706 and 18–21 are 801–804.
	/// </summary>
	static bool[] ActionMission = new bool[24];
	/// <summary>
	/// Set by Cut for about 0.7 seconds; while it is set, CellChange credits a capture of the cut
	/// link hole as 704 or 705.
	/// </summary>
	static bool checkcut = false;
	/// <summary>
	/// Latch that lets the 401–404 block fire only for the first qualifying capture.
	/// </summary>
	static bool checkMission400 = false;
	/// <summary>
	/// Link hole from the last Cut, compared against the captured cell's LinkHole component; time
	/// counts seconds since that Cut while checkcut is set.
	/// </summary>
	static LinkHole linkhole = null;
	float time = 0;
	
	static int neut = 0;	//중립속성을 공략한 횟수
	static int neutnum = 0;	//중립속성의 개수

	void Start () {
		for (int j = 0; j<PrimeMission.Length; j++)
		{
			PrimeMission[j] = true;				//기본 미션 초기화를 TRUE로
		}
		// Prime slots 0–7 start met and slot 8 (009) starts unmet; GameEnd later overwrites slot 0
		// from the board.
		PrimeMission [8] = false;
		
		for (int j = 0; j<SkillMission.Length; j++)
		{
			// Slots 0–3 (201–204) become true when skills 1–4 are used. Slots 4–7 (205–208) start
			// true, and UseSkill clears slot index+3, so each stays true only while its skill is
			// unused.
			if (j < 4)
			{
				SkillMission[j] = false;		//스킬 미션 초기화를 FALSE로
			}
			else 	
			{
				SkillMission[j] = true;
			}
		}
		
		for (int j = 0; j<ActionMission.Length; j++)
		{
			ActionMission[j] = false;			//행동 미션 초기화를 FALSE로
		}
		// 301 and 702 start met; CellChange can clear 301 and Cut clears 702.
		ActionMission [0] = true;
		ActionMission [11] = true;
		
		checkMission400 = false;
		checkcut = false;
		neut = 0;
	}

	//----------------------------------여기 아래부터는 각종 메서드-----------------------------

	//-----------------------스킬관련----------------------
	public static void SetNeut(int num)
	{
		// Start leaves this unchanged, so the value from the last SetNeut call decides how many
		// neutral captures meet 303.
		neutnum = num;
	}

	public void UseSkill(int index)			//스킬 사용
	{	
		// Only index 1–4 has an effect. Skill n sets slot n-1 and clears slot n+3; for example,
		// index 2 meets 202 and clears 206.
		if(index == 1)
		{
			SkillMission[0] = true;
			SkillMission[4] = false;

			panel.ShowPanel("201");
		}

		else if(index == 2)
		{
			SkillMission[1] = true;
			SkillMission[5] = false;

			panel.ShowPanel("202");
		}

		else if(index == 3)
		{
			SkillMission[2] = true;
			SkillMission[6] = false;

			panel.ShowPanel("203");
		}

		else if(index == 4)
		{
			SkillMission[3] = true;
			SkillMission[7] = false;
			
			panel.ShowPanel("204");
		}
	}


	//-----------------------액션관련----------------------
	public void AttackbyChlory(int i) //i는 한턴의 양
	{
		// The thresholds are cumulative: i of 3 or more meets both 801 and 802 and calls ShowPanel
		// twice, while i below 2 does nothing.
		if( i >= 2)
		{
			ActionMission [18] = true;
			
			panel.ShowPanel("801");
		}
		if( i >= 3)
		{
			ActionMission [19] = true;
			
			panel.ShowPanel("802");
		}
	} //이달의 핀 공격당하는 것

	public void ChloryTentacler(int i)
	{
		if(i >= 2)
		{
			ActionMission [20] = true;
			
			panel.ShowPanel("803");
		}
		if(i >= 3)
		{
			ActionMission [21] = true;
			
			panel.ShowPanel("804");
		}
	}  //이달의 핀 저주

	public void Reverse()
	{
		ActionMission [22] = true;	//방향 전환
		
		panel.ShowPanel("706");
	}

	
	public void CellChange(CellBase precell, CellBase.Tribe tribe2) //precell = 이전 핀, tribe2 = 바뀐 속성
	{
		// Losing any CHLORY cell permanently fails 301, since nothing sets slot 0 back to true.
		if(precell.tribe == CellBase.Tribe.CHLORY)
		{
			ActionMission[0] = false;
		}
		if((precell.tribe == CellBase.Tribe.NEUTRALITY)&&(CellBase.Tribe.CHLORY == tribe2))	//중립의 핀을 공략
		{
			ActionMission [1] = true;
			
			panel.ShowPanel("302");
		}
		// Only a CHLORY capture from MIVOLIA, RADDY, FATTY or NUCLIA sets a 401–404 flag and
		// closes the latch; any other previous owner leaves the latch open.
		if(!checkMission400 && (CellBase.Tribe.CHLORY == tribe2) && precell.tribe != CellBase.Tribe.NEUTRALITY)
		{
			if(precell.tribe == CellBase.Tribe.MIVOLIA)
			{
				ActionMission[3] = true;
			
				panel.ShowPanel("401");

				checkMission400 = true;
			}

			else if(precell.tribe == CellBase.Tribe.RADDY)
			{
				ActionMission[4] = true;
			
				panel.ShowPanel("402");

				checkMission400 = true;
			}

			else if(precell.tribe == CellBase.Tribe.FATTY)
			{
				ActionMission[5] = true;
			
				panel.ShowPanel("403");

				checkMission400 = true;
			}

			else if(precell.tribe == CellBase.Tribe.NUCLIA)
			{
				ActionMission[6] = true;
			
				panel.ShowPanel("404");

				checkMission400 = true;
			}
		} //처음으로 중립으로 아닌 핀 공략
		// This runs for any non-neutral owner change, including enemy captures and not only CHLORY
		// ones.
		if(precell.tribe != CellBase.Tribe.NEUTRALITY)
		{
			PrimeMission[8] = true;
			
			panel.ShowPanel("009");
		}
		// The capture counts only inside the window opened by Cut and only for that same link
		// hole. A previously owned cell meets 704 and a neutral one meets 705.
		if(checkcut == true && (CellBase.Tribe.CHLORY == tribe2) && linkhole == precell.gameObject.GetComponent<LinkHole>())
		{
			if(precell.tribe != CellBase.Tribe.NEUTRALITY)
			{
				ActionMission[13] = true;
			
				panel.ShowPanel("704");
			}

			else 
			{
				ActionMission[23] = true;
			
				panel.ShowPanel("705");
			}
		} //핀 복구 과정에서 핀의 점령
		
		
		
		// 이달의 핀 중립핀 점령하기
		if (CellBase.Tribe.NEUTRALITY == precell.tribe && CellBase.Tribe.CHLORY == tribe2) 
		{
			// neut counts neutral-to-CHLORY captures, and 303 fires on the capture that makes neut
			// equal neutnum. With neutnum 3 that is the third capture; later captures fail the
			// equality test.
			neut = neut + 1;
			if(neutnum == neut)
			{

			ActionMission[2] = true;

			panel.ShowPanel("303");
				
			}
		}
	}

	/// <summary>
	/// time is Timer.time, in hundredths of a second: 3000 (30 seconds) is code 101 and each further
	/// 1000 adds one code, up to 15000 for 113. Slower thresholds include faster ones, so 3500 sets
	/// 102 through 113.
	/// </summary>
	public void GameEnd(int time, int chloryseed) //게임이 끝난 후 시간으로 체크하는 것들 + 클로리 씨앗 수로 체크하는 것들
	{
		// The board is found by its "GameBoard" tag on each call; isSuccess decides 001 and
		// isSuccess601 decides 601, replacing any earlier value.
		GameBoard gameBoard = GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoard> ();
		
		PrimeMission[0] = gameBoard.isSuccess ();

		ActionMission [9] = gameBoard.isSuccess601 ();
		
		// Cleared on each call so that only the time passed in is rated.
		for (int j = 0; j<TimeMission.Length; j++)
		{
			TimeMission[j] = false;			//시간 미션 초기화를 FALSE로
		}
				
		if (time <= 3000)
		{	TimeMission[0] = true;
		}			//3

		if (time <= 4000)
		{	TimeMission[1] = true;
		}			//4
		
		if (time <= 5000)
		{	TimeMission[2] = true;
		}			//5

		if (time <= 6000)
		{	TimeMission[3] = true;
		}			//6
		
		if (time <= 7000)
		{	TimeMission[4] = true;
		}			//7

		if (time <= 8000)
		{	TimeMission[5] = true;
		}			//8

		if (time <= 9000)
		{	TimeMission[6] = true;
		}			//9

		if (time <= 10000)
		{	TimeMission[7] = true;
		}			//10

		if (time <= 11000)
		{	TimeMission[8] = true;
		}			//11

		if (time <= 12000)
		{	TimeMission[9] = true;
		}			//12

		if (time <= 13000)
		{	TimeMission[10] = true;
		}			//13

		if (time <= 14000)
		{	TimeMission[11] = true;
		}			//14

		if (time <= 15000)
		{	TimeMission[12] = true;
		}			//15
		
		
		// 이달의 핀 중립핀 점령하기
		if (neutnum > 0 && neutnum == neut) {
				ActionMission [2] = true;
		}
		
		// Each seed threshold is checked on its own: 30 meets 503, 50 meets 504, 100 meets 505,
		// 150 meets 501, 200 meets 502 and 400 meets 506. For example, 160 seeds meets 503, 504,
		// 505 and 501.
		if (chloryseed >= 30) 
		{
			ActionMission[14] = true;
	 	}
		
		if (chloryseed >= 50) 
		{
			ActionMission[15] = true;
		}
		
		if (chloryseed >= 100) {
			ActionMission[16] = true;
		}
		
		if (chloryseed >= 400) {
			ActionMission[17] = true;
		}
		
		if (chloryseed >= 150) 
		{
			ActionMission [7] = true;
		} 
		
		if (chloryseed >= 200) 
		{
				ActionMission [8] = true;
		}
		
		// Meeting 303 also counts as meeting 302.
		if (ActionMission[2] == true)
		{
			ActionMission[1] = true;
		}

		// Resends every met code; Missionpanel.ShowPanel ignores slots already marked successful,
		// so codes reported during play do not count twice.
		SendToPanel();

	}
	
	//패널로 넘어가기
		private void SendToPanel()
	{
		// Prime slot i sends i+1 padded to three digits, so slot 0 sends "001" and slot 8 sends
		// "009".
		for (int i = 0; i< PrimeMission.Length; i++)
		{
			if(PrimeMission[i] == true)
			{
				panel.ShowPanel((i + 1).ToString("D3"));
			}
		}

		// Time slot i sends i+101 (slot 12 sends "113"), and skill slot i sends i+201.
		for (int i = 0; i< TimeMission.Length; i++)
		{
			if(TimeMission[i] == true)
			{
				panel.ShowPanel((i + 101).ToString());
			}
		}
		
		for (int i = 0; i< SkillMission.Length; i++)
		{
			if(SkillMission[i] == true)
			{
				panel.ShowPanel((i + 201).ToString());
			}
		}

		if(ActionMission[0] == true)
		{
			panel.ShowPanel("301");
		}
		
		if(ActionMission[1] == true)
		{
			panel.ShowPanel("302");
		}
		
		if(ActionMission[2] == true)
		{
			panel.ShowPanel("303");
		}
		
		if(ActionMission[3] == true)
		{
			panel.ShowPanel("401");
		}
		
		if(ActionMission[4] == true)
		{
			panel.ShowPanel("402");
		}

		if(ActionMission[5] == true)
		{
			panel.ShowPanel("403");
		}

		if(ActionMission[6] == true)
		{
			panel.ShowPanel("404");
		}

		if(ActionMission[7] == true)
		{
			panel.ShowPanel("501");
		}

		if(ActionMission[8] == true)
		{
			panel.ShowPanel("502");
		}

		if (ActionMission [9] == true) 
		{
			panel.ShowPanel("601");
		}
		
		if(ActionMission[10] == true)
		{
			panel.ShowPanel("701");
		}
		
		if(ActionMission[11] == true)
		{
			panel.ShowPanel("702");
		}
		
		if(ActionMission[12] == true)
		{
			panel.ShowPanel("703");
		}
		
		if(ActionMission[13] == true)
		{
			panel.ShowPanel("704");
		}

		if(ActionMission[14] == true)
		{
			panel.ShowPanel("503");
		}
		
		if(ActionMission[15] == true)
		{
			panel.ShowPanel("504");
		}
		
		if(ActionMission[16] == true)
		{
			panel.ShowPanel("505");
		}
		
		if(ActionMission[17] == true)
		{
			panel.ShowPanel("506");
		}

		if(ActionMission[18] == true)
		{
			panel.ShowPanel("801");
		}

		if(ActionMission[19] == true)
		{
			panel.ShowPanel("802");
		}

		if(ActionMission[20] == true)
		{
			panel.ShowPanel("803");
		}

		if(ActionMission[21] == true)
		{
			panel.ShowPanel("804");
		}
		
		if(ActionMission[22] == true)
		{
			panel.ShowPanel("706");
		}

		if(ActionMission[23] == true)
		{
			panel.ShowPanel("705");
		}

	}
	
	public void Link(CellBase.Tribe tribe1, CellBase.Tribe tribe2)
	{
		// Only a link between two CHLORY cells meets 701.
		if(CellBase.Tribe.CHLORY == tribe1 && CellBase.Tribe.CHLORY == tribe2) //이달의 핀 잇기(자신의 핀 n->n+1)
		{
			ActionMission [10] = true;
			panel.ShowPanel("701");
		}
	}

	public void Cut(LinkHole target)
	{
		// Cutting forfeits 702 and meets 703. It also opens the window that CellChange checks,
		// restarting the window if one is already open.
		ActionMission[11] = false;

		ActionMission [12] = true;

		panel.ShowPanel("703");

		checkcut = true;
		time = 0;

		linkhole = target;
	}

	public void EnemyCut(CellBase target)
	{
		if(CellBase.Tribe.CHLORY == target.tribe) //이달의 핀
		{
		}
	}

	void Update()
	{
		if(checkcut == true)
		{
			time += Time.deltaTime;

			// Once more than 0.7 seconds of frame time have passed, the window closes and a
			// capture of the cut hole no longer counts.
			if(time > 0.7f)
			{
				checkcut = false;
				
				time = 0;
			}
		}
	}

	public static bool MissionConfirm(string missionIndex)
	{
		// Returns the live flag using the same slot mapping as SendToPanel; an unknown or null
		// code returns false.
		if (missionIndex == "001") {
			return PrimeMission[0];
		}
		if (missionIndex == "002") {
			return PrimeMission [1];
		}
		if (missionIndex == "003") {
			return PrimeMission [2];
		}
		if (missionIndex == "004") {
			return PrimeMission [3];
		}
		if (missionIndex == "005") {
			return PrimeMission [4];
		}
		if (missionIndex == "006") {
			return PrimeMission [5];
		}
		if (missionIndex == "007") {
			return PrimeMission [6];
		}
		if (missionIndex == "008") {
			return PrimeMission [7];
		}
		if (missionIndex == "009") {
			return PrimeMission [8];
		}
		if (missionIndex == "101") {
			return TimeMission [0];
		}
		if (missionIndex == "102") {
			return TimeMission [1];
		}
		if (missionIndex == "103") {
			return TimeMission [2];
		}
		if (missionIndex == "104") {
			return TimeMission [3];
		}
		if (missionIndex == "105") {
			return TimeMission [4];
		}
		if (missionIndex == "106") {
			return TimeMission [5];
		}
		if (missionIndex == "107") {
			return TimeMission [6];
		}
		if (missionIndex == "108") {
			return TimeMission [7];
		}
		if (missionIndex == "109") {
			return TimeMission [8];
		}
		if (missionIndex == "110") {
			return TimeMission [9];
		}
		if (missionIndex == "111") {
			return TimeMission [10];
		}
		if (missionIndex == "112") {
			return TimeMission [11];
		}
		if (missionIndex == "113") {
			return TimeMission [12];
		}
		if (missionIndex == "201") {
			return SkillMission [0];
		}
		if (missionIndex == "202") {
			return SkillMission [1];
		}
		if (missionIndex == "203") {
			return SkillMission [2];
		}
		if (missionIndex == "204") {
			return SkillMission [3];
		}
		if (missionIndex == "205") {
			return SkillMission [4];
		}
		if (missionIndex == "206") {
			return SkillMission [5];
		}
		if (missionIndex == "207") {
			return SkillMission [6];
		}
		if (missionIndex == "208") {
			return SkillMission [7];
		}
		if (missionIndex == "301") {
			return ActionMission [0];
		}
		if (missionIndex == "302") {
			return ActionMission [1];
		}
		if (missionIndex == "303") {
			return ActionMission [2];
		}
		if (missionIndex == "401") {
			return ActionMission [3];
		}
		if (missionIndex == "402") {
			return ActionMission [4];
		}
		if (missionIndex == "403") {
			return ActionMission [5];
		}
		if (missionIndex == "404") {
			return ActionMission [6];
		}
		if (missionIndex == "501") {
			return ActionMission [7];
		}
		if (missionIndex == "502") {
			return ActionMission [8];
		}
		if (missionIndex == "503") {
			return ActionMission [14];
		}
		if (missionIndex == "504") {
			return ActionMission [15];
		}
		if (missionIndex == "505") {
			return ActionMission [16];
		}
		if (missionIndex == "506") {
			return ActionMission [17];
		}
		if (missionIndex == "601") {
			return ActionMission [9];
		}
		if (missionIndex == "701") {
			return ActionMission [10];
		}
		if (missionIndex == "702") {
			return ActionMission [11];
		}
		if (missionIndex == "703") {
			return ActionMission [12];
		}
		if (missionIndex == "704") {
			return ActionMission [13];
		}
		if (missionIndex == "705") {
			return ActionMission [23];
		}
		if (missionIndex == "706") {
			return ActionMission [22];
		}
		if (missionIndex == "801") {
			return ActionMission [18];
		}
		if (missionIndex == "802") {
			return ActionMission [19];
		}
		if (missionIndex == "803") {
			return ActionMission [20];
		}
		if (missionIndex == "804") {
			return ActionMission [21];
		}
		return false;
	}
}
