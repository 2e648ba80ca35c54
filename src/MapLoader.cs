/*
 * Builds a playable stage from the LevelData found on top of the WindowManager stack. In Awake it
 * picks the background and music, sets the camera zoom, chooses easy or normal values, clears the
 * placed flags and places every cell, wall, switch and tutorial that has no delay. Start sends the
 * mission type and starts two polling coroutines that place timed cells, walls and switches once
 * the timer passes their appear time. Cells can also appear when a tutorial message matching their
 * appearMsg arrives in OnTutorialEvent. The checkcell, checkwall and checkswitch flags on the
 * shared data objects make sure each item is created only once.
 */
using UnityEngine;
using System.Collections;

public class MapLoader : MonoBehaviour {

	public TutorialManager tutManager;
	public GameBoard board;
	public GameObject chloryPrefab;
	public GameObject astralPrefab;
	public GameObject fattyPrefab;
	public GameObject nucliaPrefab;
	public GameObject mivoliaPrefab;
	public GameObject raddyPrefab;
	public GameObject neutralityPrefab;
	public GameObject wallPrefab;
	public GameObject switchPrefab;
	public GameObject  tutorialPrefab;
    public GameObject arrowPrefab;
    public GameObject tutorialcommentPrefabYes;
    public GameObject tutorialcommentPrefabNo;
    public GameObject tutorialcommentPrefabNo2;
    public GameObject tutorialcommentPrefabNo3;
	public GameObject appearParticle;
    public GameObject appearParticleBomb;
	public tk2dCamera mainCam;
	public tk2dCamera subCam;
	public Timer timer;
	public UITexture background;

	/// <summary>
	/// Read from the window data in Awake; every placement method walks its lists.
	/// </summary>
	private LevelData levelData;
	/// <summary>
	/// Set once in Awake; locateCell uses it to choose between the normal and the easymode fields
	/// of each cell.
	/// </summary>
	private bool onEasyMode = false;
	/// <summary>
	/// Counts neutrality cells, both those placed at once and those waiting to appear; locateCells
	/// passes the total to Mission.
	/// </summary>
	private int neutralitynum = 0;
	private int levelIndex = 1;
	/// <summary>
	/// Set once every cell has been placed; this ends the AppearCheck loop.
	/// </summary>
	private bool allappeared = false;


	// Use this for initialization
	void Awake () {
		WindowData windowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek() as WindowData;
		levelData = (LevelData)windowData.GetValue("LevelData");
		levelIndex = levelData.levelIndex; // 백그라운드 이미지 변경을 위해

        // Each background covers 15 levels: levels 1–15 give 1, 16–30 give 2. A multiple of 15
        // such as 30 gives 30/15 = 2 rather than 30/15+1 = 3, so it stays with its own group.
        int backNo = 1;
        if (levelIndex % 15 == 0)
            backNo = levelIndex / 15;
        else
            backNo = (levelIndex / 15) + 1;

        string backPath = string.Format("{0}{1}{2}", Const.BackGroundPathPrefix, backNo, Const.BackGroundPathPostfix);
        background.mainTexture = Resources.Load(backPath, typeof(Texture)) as Texture;

		// Indexes outside 1–105 match no branch, so no music call is made.
		PlayBGM(this.levelIndex);


		ResizeView(levelData.viewSize);

		// When the fail count stored for this level reaches the level's threshold, cells take
		// their easymode seed, max seed, AI and event interval.
		if (StaticManager.failedcount[levelIndex] >= levelData.easymodeFailCount){
			onEasyMode = true;
		}else{
			onEasyMode = false;
		}
		// Must run before the locate calls, because those skip any item whose flag is still set on
		// the data objects.
		resetCheck();
		locateCells();
		locateWalls();
		locateSwitchs();
		locateTutorials();
	}


	/// <summary>
	/// 현재 레벨을 이용하여 스테이지 배경음을 재생시킨다.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	private void PlayBGM(int levelIndex) {
		if (levelIndex >= 1 && levelIndex <= 15) {
			BGMManager.instance.PlayBGM("ch1");
		}
		else if (levelIndex >= 16 && levelIndex <= 30) {
			BGMManager.instance.PlayBGM("ch2");
		}
		else if (levelIndex >= 31 && levelIndex <= 45) {
			BGMManager.instance.PlayBGM("ch3");
		}
		else if (levelIndex >= 46 && levelIndex <= 60) {
			BGMManager.instance.PlayBGM("ch4");
		}
		else if (levelIndex >= 61 && levelIndex <= 75) {
			BGMManager.instance.PlayBGM("ch5");
		}
		else if (levelIndex >= 76 && levelIndex <= 90) {
			BGMManager.instance.PlayBGM("ch6");
		}
		else if (levelIndex >= 91 && levelIndex <= 105) {
			BGMManager.instance.PlayBGM("ch7");
		}
	}

	private void ResizeView(string viewStr){
		// viewStr is a comma-separated list of "min~max:zoom" entries, for example "1.3~1.6:0.8".
		// Splitting an entry on '~' and ':' yields three numbers.
		string[] views = viewStr.ToLower().Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
		float screenRatio = (float)Screen.width / Screen.height;

		foreach(string view in views){
			string[] size = view.Split(new string[]{"~", ":"}, System.StringSplitOptions.RemoveEmptyEntries);
			// The first entry whose range holds the aspect ratio wins; the upper bound is
			// exclusive. At 4:3 (1.333) the entry above matches, and both cameras get ZoomFactor
			// 1/0.8 = 1.25. If no entry matches, the zoom is left as it was.
			if(float.Parse(size[0]) <= screenRatio && float.Parse(size[1]) > screenRatio){
				mainCam.ZoomFactor = 1 / float.Parse(size[2]);
				subCam.ZoomFactor = 1 / float.Parse(size[2]);
				break;
			}
		}
	}

	void Start () {
		// setMission is sent to every component on this GameObject; this class has no handler for
		// it.
		gameObject.SendMessage("setMission", levelData.missionType);
		// Both coroutines poll every half second. AppearCheck stops once all cells exist, but
		// AppearCheck2 keeps checking walls and switches for the life of this object.
		StartCoroutine("AppearCheck");
		StartCoroutine("AppearCheck2");
	}

	IEnumerator AppearCheck(){
		while(!allappeared){
			appearCells();
			// board.AllAppear is called exactly once, in the first poll after the last cell has
			// been placed, however it was placed.
			if(!allappeared && Allappear()){
				board.AllAppear();
				allappeared = true;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	IEnumerator AppearCheck2(){
		while(true){
			appearWalls();
			appearSwitchs();
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void locateCell(CellData cellData){
		bool wasDelayed = false;
		// A particle exists only for cells that were given a delay in locateCells. That
		// placeholder is replaced by the bomb particle, and the board rechecks the game ending now
		// that a new cell is arriving.
		if(cellData.particle != null){
			Object.Destroy(cellData.particle);
            cellData.particle = (GameObject)Object.Instantiate(appearParticleBomb, new Vector3(cellData.pos.x, cellData.pos.y, -0.1f), Quaternion.identity);
			board.CheckGameEnding ();
			wasDelayed = true;
		}
		// Set before the cell object is built, so later polls or messages cannot place it a second
		// time.
		cellData.checkcell = true;
		if(cellData.tID != 0){
			// A tID of 5, for example, sends "a(5)" to the tutorial manager.
			tutManager.OnTutorialEvent("a(" + cellData.tID + ")");
		}

		GameObject prefab = null;
		if(cellData.character == CellBase.Character.CHLORY){
			prefab = chloryPrefab;
		}else if(cellData.character == CellBase.Character.ASTRAL){
			prefab = astralPrefab;
		}else if(cellData.character == CellBase.Character.NUCLIA){
			prefab = nucliaPrefab;
		}else if(cellData.character == CellBase.Character.RADDY){
			prefab = raddyPrefab;
		}else if(cellData.character == CellBase.Character.FATTY){
			prefab = fattyPrefab;
		}else if(cellData.character == CellBase.Character.MIVOLIA){
			prefab = mivoliaPrefab;
		}else if(cellData.character == CellBase.Character.NEUTRALITY){
			prefab = neutralityPrefab;
			// The count also rises when a delayed neutrality cell is finally placed here. SetNeut
			// has already been called by then.
			neutralitynum++;				
		}

		// Characters with no branch above leave prefab null, so no object is created, though the
		// cell is still marked as placed.
		if(prefab != null){
			GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = board.gameObject.transform;
			go.transform.localPosition = new Vector3(cellData.pos.x, cellData.pos.y, 0);
			go.GetComponent<CellBase>().cellInformation.initSeed = cellData.initSeed;
			// A non-empty king value shows the crown.
			if(cellData.king != string.Empty){		// king에 초기화 추가
				go.GetComponent<CellBase>().crown.SetActive(true);
			}else{
				go.GetComponent<CellBase>().crown.SetActive(false);
			}
			go.GetComponent<LinkHole>().tID = cellData.tID;
			if(!onEasyMode){
				go.GetComponent<CellBase>().cellInformation.maxSeed = cellData.maxSeed;
				go.GetComponent<CellBase>().seed = cellData.seed;
				locateAI(go, cellData.ai, cellData.aiDelay);
				go.GetComponent<CellBase>().cellInformation.eventInterval = cellData.eventInterval;
			}else{
				go.GetComponent<CellBase>().cellInformation.maxSeed = cellData.easymodemaxSeed;
				go.GetComponent<CellBase>().seed = cellData.easymodeseed;
				locateAI(go, cellData.easymodeai, cellData.easymodeaidelay);
				go.GetComponent<CellBase>().cellInformation.eventInterval = cellData.easymodeeventInterval;
			}
			go.GetComponent<CellBase>().cellInformation.king = cellData.king;
			// Only cells that arrive late play the appear sound; cells placed at load stay silent.
			if(wasDelayed){
				go.GetComponent<CellBase>().SoundApeear();
			}
			locateMovement(go, cellData.movementData);
			//Position, Scale 설정이 끝난 후에 Initialize를 호출해줍니다 >~<
			go.GetComponent<CellBase>().Initialize();
		}
	}

	void locateCells(){
		foreach (CellData cellData in levelData.cellDataList) {
			// Cells with no delay and no message are built at once. Any other cell gets a hidden
			// placeholder particle under the pool manager and waits for its time or message. The
			// else-if condition is exactly the negation of the first condition.
			if(cellData.appearTime <= 0 && cellData.appearMsg == string.Empty){
				if(!cellData.checkcell){
					locateCell(cellData);
				}
			}else if(cellData.appearTime > 0 || cellData.appearMsg != string.Empty){
				cellData.particle = (GameObject)Object.Instantiate(appearParticle, new Vector3(cellData.pos.x, cellData.pos.y, -0.1f), Quaternion.identity);
				cellData.particle.transform.parent = GameObject.FindGameObjectWithTag("PoolManager").transform;
				// The particle is sent to RandomParticle, which activates it after a random pause.
				this.gameObject.SendMessage("RandomParticle", cellData.particle);
				cellData.particle.SetActive(false);
				if(cellData.character == CellBase.Character.NEUTRALITY){
					neutralitynum++;				
				}
			}
		}
		// Called once, after every cell in the list has been counted.
		Mission.SetNeut(neutralitynum);
	}

	IEnumerator RandomParticle(GameObject particle){
		// Random.Range with ints excludes the upper bound, so this gives 310–409, a delay from
		// 3.10 to 4.09 seconds.
		float delay = Random.Range(310, 410)/100.0f;
		yield return new WaitForSeconds(delay);
		particle.SetActive(true);
	}

	void appearCells(){	
		foreach (CellData cellData in levelData.cellDataList) {
			// appearTime is scaled by 100 before it is compared with timer.time; a value of 2.5 is
			// compared as 250. The comparison is strict, so a cell appears only after the timer
			// has passed that value.
			if(cellData.appearTime * 100 > 0 && cellData.appearTime * 100 < timer.time){
				if(!cellData.checkcell){
					locateCell(cellData);
				}
			}
		}
	}

	/// <summary>
	/// Receives tutorial messages. A cell that has both an appear time and a message is placed by
	/// whichever comes first; the checkcell test keeps it from being placed twice.
	/// </summary>
	void OnTutorialEvent(string msg){
		foreach (CellData cellData in levelData.cellDataList) {
			if(cellData.appearMsg == msg && cellData.checkcell == false){
				locateCell(cellData);
				cellData.checkcell = true;
			}
		}
	}

	/// <summary>
	/// Returns true for an empty cell list.
	/// </summary>
	bool Allappear(){
		foreach (CellData cellData in levelData.cellDataList) {
			if(!cellData.checkcell){
				return false;
			}
		}
		return true;
	}

	void locateWall(WallData wallData){
		if(wallPrefab != null){
			GameObject go = (GameObject)Instantiate(wallPrefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = board.gameObject.transform;
			go.transform.localPosition = new Vector3(wallData.pos.x, wallData.pos.y, 0);
			// wallData.ang holds Euler angles in degrees for all three axes.
			go.transform.localRotation = Quaternion.Euler(wallData.ang);
			tk2dSprite sprite = Utils.getChildObj(go, "GameWall").GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName("wall_" + wallData.wallType);
			// These two wall types are drawn one sorting step above the other walls.
			if(wallData.wallType == "3x_00" || wallData.wallType == "6x_00"){
				go.transform.FindChild("GameWall").GetComponent<tk2dSprite>().SortingOrder++;
			}
			go.GetComponent<Wall>().itemtype = wallData.itemType;
			locateMovement(go, wallData.movementData);
		}
	}

	void locateWalls(){
		foreach (WallData wallData in levelData.wallDataList) {
			// Walls with a positive appearTime are left for appearWalls, which uses the same ×100
			// timer rule as cells.
			if(wallData.appearTime <= 0 && !wallData.checkwall){
				locateWall(wallData);
				wallData.checkwall = true;
			}
		}
	}

	void appearWalls(){
		foreach (WallData wallData in levelData.wallDataList) {
			if(wallData.appearTime * 100 > 0 && wallData.appearTime * 100 < timer.time && !wallData.checkwall){
				locateWall(wallData);
				wallData.checkwall = true;
			}
		}
	}

	void locateSwitch(SwitchData switchData){
		// Switches follow the wall pattern. They also copy tID, as cells do, and a switch id onto
		// the SwitchButton.
		if(switchPrefab != null){
			GameObject go = (GameObject)Instantiate(switchPrefab, Vector3.zero, Quaternion.identity);
			go.transform.parent = board.gameObject.transform;
			go.transform.localPosition = new Vector3(switchData.pos.x, switchData.pos.y, 0);
			tk2dSprite sprite = Utils.getChildObj(go, "Sprite").GetComponent<tk2dSprite>();
			sprite.spriteId = sprite.GetSpriteIdByName("sw_" + switchData.switchType);
			go.GetComponent<LinkHole>().tID = switchData.tID;
			SwitchButton button = go.GetComponent<SwitchButton>();
			button.id = switchData.id;
			locateMovement(go, switchData.movementData);

		}
	}

	void locateSwitchs(){
		foreach (SwitchData switchData in levelData.switchDataList) {
			if(switchData.appearTime <= 0 && !switchData.checkswitch){
				locateSwitch(switchData);
				switchData.checkswitch = true;
			}
		}
	}

	void appearSwitchs(){
		foreach (SwitchData switchData in levelData.switchDataList) {
			if(switchData.appearTime * 100 > 0 &&switchData.appearTime * 100 < timer.time && !switchData.checkswitch){
				locateSwitch(switchData);
				switchData.checkswitch = true;
			}
		}
	}

	/// <summary>
	/// The flags live on the shared level data objects, so values left set there would otherwise
	/// make every locate and appear method skip those items.
	/// </summary>
	void resetCheck(){
		foreach (CellData cellData in levelData.cellDataList) {
			if(cellData.checkcell){
				cellData.checkcell = false;
			}
		}
		foreach (WallData wallData in levelData.wallDataList) {
			if(wallData.checkwall){
				wallData.checkwall = false;
			}
		}
		foreach (SwitchData switchData in levelData.switchDataList) {
			if(switchData.checkswitch){
				switchData.checkswitch = false;
			}
		}
	}

	// 튜토리얼 생성 부분
	private void locateTutorials()
	{
		foreach(TutorialData tutorialData in levelData.tutorialDataList)
		{
			locateTutorial (tutorialData);
		}
	}

	// 튜토리얼을 생성
	private void locateTutorial(TutorialData tutorialData)
	{
		if (tutorialData != null) {
			// An empty comment means an image tutorial: a paused GUITexture object placed by
			// GUITextureToObject and handed to the TutorialManager. Any other value builds a
			// comment prefab, which is registered with the object tagged "Comment".
			if(string.IsNullOrEmpty(tutorialData.comment)){
				GameObject goTutorialObject = GameObject.Instantiate(tutorialPrefab) as GameObject;
				GUITexture guiTexture = goTutorialObject.GetComponent<GUITexture>();
				GUITextureToObject guiTextureToObject = goTutorialObject.GetComponent<GUITextureToObject>();
				Tutorial tutorial = goTutorialObject.GetComponent<Tutorial>();
				tutorial.Pause(true);
				
				Texture tex = Resources.Load (TutorialImgToPath(tutorialData.imgName),typeof(Texture)) as Texture;
				guiTexture.texture = tex;

                goTutorialObject.transform.rotation = Quaternion.Euler(0, 0, tutorialData.angle);
                
				guiTextureToObject.position.x = tutorialData.pos.x;
				guiTextureToObject.position.y = tutorialData.pos.y;
				guiTextureToObject.scale = tutorialData.scale;

                // Any base position other than LEFT is anchored at CENTER_RIGHT.
                guiTextureToObject.basePosition = tutorialData.basePos == TutorialData.BasePos.LEFT ? GUITextureToObject.BasePosition.CENTER_LEFT : GUITextureToObject.BasePosition.CENTER_RIGHT;

				tutorial.appearMsg = tutorialData.appearMsg;
				tutorial.disappearMsg = tutorialData.disappearMsg;
                tutorial.subMsg = tutorialData.subMsg;

				locateMovement(goTutorialObject, tutorialData.movementData);
				
				GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("AddTutorial", goTutorialObject);
			}else{
				Vector3 pos = new Vector3(tutorialData.pos.x, tutorialData.pos.y, 0);
				GameObject goTutorial;
				// Checks run in this order: pause "yes" first, then scale 2, scale 3, the
				// "chalk_arrow" image, and finally the default prefab. A paused comment with scale
				// 2 therefore still uses the Yes prefab.
				if(tutorialData.pause == "yes"){
					goTutorial = (GameObject)Instantiate(tutorialcommentPrefabYes, pos, Quaternion.Euler(0, 0, (tutorialData.angle)));
				}else if(tutorialData.scale == 2){
					goTutorial = (GameObject)Instantiate(tutorialcommentPrefabNo2, pos, Quaternion.Euler(0, 0, (tutorialData.angle)));
				}else if(tutorialData.scale == 3){
					goTutorial = (GameObject)Instantiate(tutorialcommentPrefabNo3, pos, Quaternion.Euler(0, 0, (tutorialData.angle)));
                }else if(tutorialData.imgName == "chalk_arrow") {
                    goTutorial = (GameObject)Instantiate(arrowPrefab, pos, Quaternion.Euler(0, 0, (tutorialData.angle)));
                }else{
					goTutorial = (GameObject)Instantiate(tutorialcommentPrefabNo, pos, Quaternion.Euler(0, 0, (tutorialData.angle)));
				}
				TutorialComment tutorialComment = goTutorial.GetComponent<TutorialComment>();
				tutorialComment.background.spriteName = tutorialData.imgName;
                // size scales the prefab's own dimensions and the result is truncated: a width of
                // 200 at size 1.5 becomes 300, and a width of 101 at size 0.5 becomes 50.
                tutorialComment.background.width = (int)(tutorialComment.background.width * tutorialData.size);
                tutorialComment.background.height = (int)(tutorialComment.background.height * tutorialData.size);
				tutorialComment.appearMsg = tutorialData.appearMsg;
				tutorialComment.disappearMsg = tutorialData.disappearMsg;
				tutorialComment.comment = tutorialData.comment;
				tutorialComment.pause = tutorialData.pause;
				tutorialComment.eventMsg = tutorialData.eventMsg;
				tutorialComment.endPause = tutorialData.endPause;
                // Here any value other than LEFT maps to CENTER, unlike the image branch above.
                tutorialComment.basePosition = tutorialData.basePos == TutorialData.BasePos.LEFT ? TutorialComment.BasePosition.LEFT : TutorialComment.BasePosition.CENTER;
				tutorialComment.position = pos;
                tutorialComment.subMsg = tutorialData.subMsg;

                tutorialComment.linkurl = tutorialData.linkurl;

				locateMovement(goTutorial, tutorialData.movementData);
                // The receiver gets an object array of the GameObject, the pause string and the
                // base position, in that order.
                GameObject.FindGameObjectWithTag("Comment").SendMessage("AddTutorialComments", new object[]{goTutorial, tutorialData.pause, tutorialData.basePos});
			}
		}
	}
	
	// 튜토리얼 이미지 교체용 
	private string TutorialImgToPath(string fileName) {
		string path = "Image/Tutorial/" + fileName;
		return path;
	}

	private void locateMovement(GameObject obj, MovementData movementData){
		// Items without movement data keep whatever the prefab's Movement component already holds.
		if(movementData != null){
			Movement mov = obj.GetComponent<Movement>();
			mov.id = movementData.id;
			mov.paths = movementData.pathList;
			mov.type = movementData.type;
			mov.onStartMove = movementData.isAutoPlay;
			mov.appearMsg = movementData.appearMsg;
		}
	}

	public void locateAI(GameObject cellObj, string ai, float delay){
		CellAI cellAI = cellObj.GetComponent<CellAI>();
		// A prefab without a CellAI component is left alone, so the AI name and delay are ignored.
		if (cellAI != null) {
			cellAI.ai = AIStringToInstance(ai);
			cellAI.timeRate = delay;
		}
	}

	/// <summary>
	/// Maps AI names from the level data to new AI instances; an unrecognised name returns null.
	/// </summary>
	public IAIBase AIStringToInstance(string ai){
		IAIBase instance = null;

		if(ai.Equals("mivolia_01")){
			instance =  new AI_Mivolia_01();
		}else if(ai.Equals("raddy_01")){
			instance = new AI_Raddy_01();
		}else if(ai.Equals("raddy_02")){
			instance = new AI_Raddy_02();
		}else if(ai.Equals("fatty_01")){
			instance = new AI_Fatty_01();
		}else if(ai.Equals("mivolia_s")){
			instance = new AI_Mivolia_s();
		}else if(ai.Equals("nuclia_01")){
			instance = new AI_Nuclia_01();
		}else if(ai.Equals("nuclia_02")){
			instance = new AI_Nuclia_02();
		}else if(ai.Equals("mivolia_02")){
			instance = new AI_Mivolia_02();
		}else if(ai.Equals("mivolia_03")){
			instance = new AI_Mivolia_03();
		}else if(ai.Equals("super_01")){
			instance = new AI_Super_01();
		}else if(ai.Equals("super_02")){
			instance = new AI_Super_02();
		}else if(ai.Equals("super_03")){
			instance = new AI_Super_03();
		}
		
		return instance;
	}
}
