/*
 * Builds a challenge level's board from the LevelData on top of the window stack. It picks the
 * music and camera zoom, turns on easy mode from the level's fail count, and places every cell,
 * wall, switch and tutorial that is due at load. It then polls every half second for cells, walls
 * and switches whose appear time the Timer has passed. Cells can also be released by a tutorial
 * message. Each placed entry is marked through a check flag on the shared data objects, so no poll
 * places it twice, and once every cell is placed the board receives AllAppear. The static
 * GetChallengeMapPath draws a random map for the next level of a run and avoids maps already used
 * in that run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeMaploader : MonoBehaviour
{ 
    /// <summary>
    /// Read from the top window in Awake. Its cell, wall, switch and tutorial lists drive all
    /// placement, and the check flags are written back into these same entry objects.
    /// </summary>
    private LevelData levelData;

    public GameObject board;
    public GameObject titleObj;

    public GameObject chloryPrefab;
    public GameObject astralPrefab;
    public GameObject fattyPrefab;
    public GameObject nucliaPrefab;
    public GameObject mivoliaPrefab;
    public GameObject raddyPrefab;
    public GameObject neutralityPrefab;
    public GameObject wallPrefab;
    public GameObject switchPrefab;
    public GameObject tutorialPrefab;

    /// <summary>
    /// locateTutorial chooses among these comment prefabs. Yes is used when pause is "yes";
    /// otherwise No2 or No3 is used when scale is exactly 2 or 3, and No for any other scale.
    /// </summary>
    public GameObject tutorialcommentPrefabYes;
    public GameObject tutorialcommentPrefabNo;
    public GameObject tutorialcommentPrefabNo2;
    public GameObject tutorialcommentPrefabNo3;

    /// <summary>
    /// Placeholder shown at a deferred cell's spot. When the cell is finally placed, it is
    /// destroyed and appearParticleBomb is spawned in its place.
    /// </summary>
    public GameObject appearParticle;
    public GameObject appearParticleBomb;

    public tk2dCamera mainCam;
    public tk2dCamera subCam;
    	
    private int levelIndex;

    public Timer timer;
    public UITexture background;
    /// <summary>
    /// Set in Awake. When true, each cell takes its easymode seed, max seed, AI, AI delay and event
    /// interval instead of the normal values.
    /// </summary>
    private bool onEasyMode;
    /// <summary>
    /// Neutral cells counted during load, both those placed at once and those deferred. The total
    /// is passed to Mission.SetNeut at the end of locateCells.
    /// </summary>
    private int neutralitynum;

    /// <summary>
    /// Map ids (chapter * 100 + map) already drawn in the current run. It is static, so it outlives
    /// the scene, and it is cleared only when GetChallengeMapPath is called for level 1.
    /// </summary>
    public static List<int> maplist = new List<int>();
    /// <summary>
    /// Counts the draws inside one GetChallengeMapPath call; ConfirmMappath uses it as an escape
    /// hatch.
    /// </summary>
    private static int drawCount = 0;

    void Awake()
    {
        // The top window must carry a LevelData under the key "LevelData"; every placement step
        // below reads it.
        WindowData data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        levelData = (LevelData)data.GetValue("LevelData");
        // The run's level number, not a map id. It selects the music and indexes the fail count
        // below.
        levelIndex = StaticManager.challengeLevel;       

        string path = string.Format("{0}100{1}", Const.BackGroundPathPrefix, Const.BackGroundPathPostfix);
        background.mainTexture = (Texture)Resources.Load(path, typeof(Texture));

        PlayBGM(levelIndex);

        ResizeView(levelData.viewSize);

        // For example, with easymodeFailCount 3, once this level index has three recorded
        // failures, this load uses the easymode values.
        if(StaticManager.failedcount[levelIndex] >= levelData.easymodeFailCount)
        {
            onEasyMode = true;
        }
        else
        {
            onEasyMode = false;
        }       

        // The check flags live on the LevelData entries and stay set once an entry is placed.
        // Clearing them first lets this load place every entry again even if these objects were
        // used before, because each locate step skips flagged entries.
        resetCheck();
        locateCells();
        locateWalls();
        locateSwitchs();
        locateTutorials();
    }

    void PlayBGM(int levelIndex)
    {
        // Each block of fifteen level indices has its own track: 1–15 plays ch1 and 91–105 plays
        // ch7. Any other index plays nothing new.
        if(1 <= levelIndex && levelIndex <= 15)
        {
            BGMManager.instance.PlayBGM("ch1");
        }
        else if(16 <= levelIndex && levelIndex <= 30)
        {
            BGMManager.instance.PlayBGM("ch2");
        }
        else if(31 <= levelIndex && levelIndex <= 45)
        {
            BGMManager.instance.PlayBGM("ch3");
        }
        else if(46 <= levelIndex && levelIndex <= 60)
        {
            BGMManager.instance.PlayBGM("ch4");
        }
        else if(61 <= levelIndex && levelIndex <= 75)
        {
            BGMManager.instance.PlayBGM("ch5");
        }
        else if(76 <= levelIndex && levelIndex <= 90)
        {
            BGMManager.instance.PlayBGM("ch6");
        }
        else if(91 <= levelIndex && levelIndex <= 105)
        {
            BGMManager.instance.PlayBGM("ch7");
        }
    }

    void ResizeView(string viewStr)
    {
        // viewSize holds comma-separated entries such as "1.3~1.4:1.2". Splitting each entry on
        // both "~" and ":" yields the minimum aspect, the maximum aspect and the zoom.
        string[] splitStr = viewStr.ToLower().Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);

        float screenScale = (float)Screen.width / (float)Screen.height;

        foreach (string resizeStr in splitStr)
        {
            string[] range = resizeStr.Split(new string[] { "~", ":" }, System.StringSplitOptions.RemoveEmptyEntries);
            float minScale = float.Parse(range[0]);
            float maxScale = float.Parse(range[1]);

            // Ranges include their minimum and exclude their maximum, and the first match wins.
            // With a screen aspect of 1.333, the entry 1.3~1.4:1.2 sets both cameras' ZoomFactor
            // to 1/1.2 ≈ 0.833. If no entry matches, the zoom is left as it was.
            if (minScale <= screenScale && maxScale > screenScale)
            {
                float zoomRate = 1f / float.Parse(range[2]);
                mainCam.ZoomFactor = zoomRate;
                subCam.ZoomFactor = zoomRate;
                return;
            }
        }
    }

    void Start()
    {
        // setMission is sent without DontRequireReceiver, so a component on this object must
        // handle it.
        gameObject.SendMessage("setMission", levelData.missionType);
        // AppearCheck and AppearCheck2 return IEnumerator, so Unity's SendMessage starts them as
        // coroutines.
        gameObject.SendMessage("AppearCheck", SendMessageOptions.DontRequireReceiver);
        gameObject.SendMessage("AppearCheck2", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Set once every cell is placed. It ends the AppearCheck loop, so the board receives AllAppear
    /// only once.
    /// </summary>
    bool allappeared = false;
    IEnumerator AppearCheck()
    {
        // The 0.5 s poll means a timed cell can appear up to half a second after its time.
        while (!allappeared)
        {
            appearCells();

            // Allappear returns true for an empty cell list, so in that case AllAppear is sent on
            // the first pass.
            if (!allappeared && Allappear())
            {
                board.SendMessage("AllAppear", SendMessageOptions.DontRequireReceiver);
                allappeared = true;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator AppearCheck2()
    {
        // Walls and switches are polled for as long as this coroutine runs, even after every entry
        // has been placed.
        while (true)
        {
            appearWalls();
            appearSwitchs();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Places one cell. It is reached from the load pass, the timed poll and tutorial messages, and
    /// all three rely on it setting checkcell.
    /// </summary>
    void locateCell(CellData cellData)
    {
        bool sound = false;
        // Only cells deferred in locateCells have a particle, so this branch marks a late
        // appearance. The placeholder becomes the bomb effect, the board rechecks its ending, and
        // the new cell plays its appear sound.
        if(cellData.particle != null) {
            Destroy(cellData.particle);
            cellData.particle = (GameObject)Instantiate(appearParticleBomb, new Vector3(cellData.pos.x, cellData.pos.y, -0.1f), Quaternion.identity);
            board.SendMessage("CheckGameEnding");
            sound = true;
	    }
		
		// The flag is set before a prefab is chosen, so a character with no matching prefab still
		// counts as placed for Allappear.
		cellData.checkcell = true;
		
		if(cellData.tID != 0) {
			// A tID of 3 sends "a(3)". This needs an object tagged TutorialManager in the scene.
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "a(" + cellData.tID + ")");
		}

        GameObject cellPrefab = null;
        
        if (cellData.character == CellBase.Character.CHLORY)
        {
            cellPrefab = chloryPrefab;
        }
        else if (cellData.character == CellBase.Character.ASTRAL)
        {
            cellPrefab = astralPrefab;
        }
        else if (cellData.character == CellBase.Character.NUCLIA)
        {
            cellPrefab = nucliaPrefab;
        }
        else if (cellData.character == CellBase.Character.RADDY)
        {
            cellPrefab = raddyPrefab;
        }
        else if (cellData.character == CellBase.Character.FATTY)
        {
            cellPrefab = fattyPrefab;
        }
        else if (cellData.character == CellBase.Character.MIVOLIA)
        {
            cellPrefab = mivoliaPrefab;
        }
        else if (cellData.character == CellBase.Character.NEUTRALITY)
        {
            cellPrefab = neutralityPrefab;      
            // A neutral cell placed at load is counted here, before locateCells passes the total
            // to SetNeut.
            neutralitynum++;
        }
        
        if (cellPrefab != null)
        {
            // The cell is created at the origin and then parented, so pos is applied in the
            // board's local space.
            GameObject go = (GameObject)Instantiate(cellPrefab, Vector3.zero, Quaternion.identity);
            go.transform.parent = board.transform;
            go.transform.localPosition = new Vector3(cellData.pos.x, cellData.pos.y, 0);
            go.GetComponent<CellBase>().cellInformation.initSeed = cellData.initSeed;
            // Any non-empty king string shows the crown. The same string is stored in
            // cellInformation further down.
            if(cellData.king != string.Empty) {
                go.GetComponent<CellBase>().crown.SetActive(true);
            }
            else {
                go.GetComponent<CellBase>().crown.SetActive(false);
            }
            go.GetComponent<LinkHole>().tID = cellData.tID;
            
            // initSeed, king, tID and movement are the same in both modes. Only max seed, seed,
            // AI, AI delay and event interval switch to their easymode variants.
            if(onEasyMode == false)
            {
                go.GetComponent<CellBase>().cellInformation.maxSeed = cellData.maxSeed;
                go.GetComponent<CellBase>().seed = cellData.seed;
                locateAI(go, cellData.ai, cellData.aiDelay);
                go.GetComponent<CellBase>().cellInformation.eventInterval = cellData.eventInterval;
            }
            else
            {
                go.GetComponent<CellBase>().cellInformation.maxSeed = cellData.easymodemaxSeed;
                go.GetComponent<CellBase>().seed = cellData.easymodeseed;
                locateAI(go, cellData.easymodeai, cellData.easymodeaidelay);
                go.GetComponent<CellBase>().cellInformation.eventInterval = cellData.easymodeeventInterval;
            }
            go.GetComponent<CellBase>().cellInformation.king = cellData.king;

            if(sound)
            {
                go.GetComponent<CellBase>().SoundApeear();
            }
            
            locateMovement(go, cellData.movementData);

            // Runs after every field above has been set on the cell.
            go.GetComponent<CellBase>().Initialize();
        }
    }

    void locateCells()
    {
        foreach(CellData cellData in levelData.cellDataList)
        {
            // A cell with no appear time and no appear message is placed now. Every other cell
            // waits for appearCells (by time) or OnTutorialEvent (by message).
            if (cellData.appearTime <= 0 && cellData.appearMsg == string.Empty)
            {
                if (cellData.checkcell == false)
                {
                    locateCell(cellData);
                }
            }
            else if (cellData.appearTime > 0 || cellData.appearMsg != string.Empty)
            {
                // A deferred cell gets a placeholder particle parked under the PoolManager object.
                // locateCell later finds it through cellData.particle and replaces it.
                cellData.particle = (GameObject)Instantiate(appearParticle, new Vector3(cellData.pos.x, cellData.pos.y, -0.1f), Quaternion.identity);
                cellData.particle.transform.parent = GameObject.FindGameObjectWithTag("PoolManager").transform;
                // RandomParticle is a coroutine started through SendMessage. The particle stays
                // hidden until its random delay ends.
                gameObject.SendMessage("RandomParticle", cellData.particle);
                cellData.particle.SetActive(false);

                if (cellData.character == CellBase.Character.NEUTRALITY)
                {
                    neutralitynum++;
                }
            }
        }

        // The neutral total is reported once, when loading ends.
        Mission.SetNeut(neutralitynum);
    }

    private IEnumerator RandomParticle(GameObject particle)
    {
        // The integer Random.Range excludes its upper bound, giving 310–409, so the delay runs
        // from 3.10 to 4.09 seconds.
        var delay = Random.Range(310, 410)/100f;
        yield return new WaitForSeconds(delay);
        particle.SetActive(true);
    }

    void appearCells()
    {
        foreach(CellData cellData in levelData.cellDataList)
        {
            // appearTime is scaled by 100 to match timer.time; a cell with appearTime 2.5 appears
            // once timer.time passes 250. The > 0 test leaves out cells handled at load.
            if(cellData.appearTime * 100 > 0 && cellData.appearTime * 100 < timer.time && !cellData.checkcell)
            {
                locateCell(cellData);
            }
        }
    }
	
	/// <summary>
	/// Uses an exact string match. A matching cell is placed once; later identical messages find it
	/// already checked.
	/// </summary>
	void OnTutorialEvent(string msg) {
		foreach(CellData cellData in levelData.cellDataList) {
			if(cellData.appearMsg == msg && !cellData.checkcell) {
                locateCell(cellData);
				cellData.checkcell = true;
			}
		}
	}
    
    bool Allappear()
    {
        foreach(CellData cellData in levelData.cellDataList)
        {
            if(!cellData.checkcell)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Places one wall. Its check flag is set by the two callers, not here.
    /// </summary>
    void locateWall(WallData wallData)
    {
        if (wallPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(wallPrefab, Vector3.zero, Quaternion.identity);
            go.transform.parent = board.transform;
            go.transform.localPosition = new Vector3(wallData.pos.x, wallData.pos.y, 0);
            go.transform.localRotation = Quaternion.Euler(wallData.ang);
            var wall = Utils.getChildObj(go,"GameWall").GetComponent<tk2dSprite>();
            // For example, wallType "3x_00" selects the sprite "wall_3x_00".
            wall.spriteId = wall.GetSpriteIdByName("wall_"+wallData.wallType);
			
			// These two wall types are raised one sorting step, so they draw over sprites that
			// share their original order.
			if(wallData.wallType == "3x_00" || wallData.wallType == "6x_00") {
				go.transform.FindChild("GameWall").GetComponent<tk2dSprite>().SortingOrder++;
			}
			
		 	go.GetComponent<Wall>().itemtype = wallData.itemType;
		
            locateMovement(go, wallData.movementData);
        }
    }

    void locateWalls()
    {
        foreach(WallData wallData in levelData.wallDataList)
        {
            // Walls with appearTime ≤ 0 are placed at load and the rest wait for appearWalls. The
            // flag is set even when wallPrefab is null, so such a wall is never retried.
            if(wallData.appearTime <= 0 && !wallData.checkwall)
            {
                locateWall(wallData);
                wallData.checkwall = true;
            }
        }
    }

    void appearWalls()
    {
        foreach(WallData wallData in levelData.wallDataList)
        {
            // Uses the same 100× time scale as appearCells.
            if(wallData.appearTime * 100 > 0 && wallData.appearTime * 100 < timer.time && !wallData.checkwall)
            {
                locateWall(wallData);
                wallData.checkwall = true;
            }
        }
    }

    void locateSwitch(SwitchData switchData)
    {
        if (switchPrefab != null)
        {
            GameObject go = (GameObject)Instantiate(switchPrefab, Vector3.zero, Quaternion.identity);
            go.transform.parent = board.transform;
            go.transform.localPosition = new Vector3(switchData.pos.x, switchData.pos.y, 0);
            var sw = Utils.getChildObj(go, "Sprite").GetComponent<tk2dSprite>();
            // For example, a switchType of "a" selects the sprite "sw_a".
            sw.spriteId = sw.GetSpriteIdByName("sw_"+switchData.switchType);
            go.GetComponent<LinkHole>().tID = switchData.tID;
            SwitchButton switchButton = go.GetComponent<SwitchButton>();
            switchButton.id = switchData.id;
            
            locateMovement(go, switchData.movementData);
        }
    }
    
    void locateSwitchs()
    {
        foreach(SwitchData switchData in levelData.switchDataList)
        {
            // Switches follow the same rules as walls: placed now when appearTime ≤ 0, otherwise
            // later by appearSwitchs, with the flag set here.
            if(switchData.appearTime <= 0 && !switchData.checkswitch)
            {
                locateSwitch(switchData);
                switchData.checkswitch = true;
            }
        }
    }
    
    void appearSwitchs()
    {
        foreach(SwitchData switchData in levelData.switchDataList)
        {
            if(switchData.appearTime * 100 > 0 && switchData.appearTime * 100 < timer.time && !switchData.checkswitch)
            {
                locateSwitch(switchData);
                switchData.checkswitch = true;
            }
        }
    }
    
    /// <summary>
    /// Only clears the flags; the locate calls that follow in Awake do the placing.
    /// </summary>
    void resetCheck() {
        foreach(CellData cellData in levelData.cellDataList) {
            if(cellData.checkcell == true) {
                cellData.checkcell = false;
            }
        }
        foreach(WallData wallData in levelData.wallDataList) {
            if(wallData.checkwall == true) {
                wallData.checkwall = false;
            }
        }
        foreach(SwitchData switchData in levelData.switchDataList) {
            if(switchData.checkswitch == true) {
                switchData.checkswitch = false;
            }
        }
    }

    /// <summary>
    /// Tutorials have no time or check flag. Every entry is created at load, carrying its own
    /// appear and disappear messages.
    /// </summary>
    void locateTutorials() {
        foreach(TutorialData tutorialData in levelData.tutorialDataList) {
            locateTutorial(tutorialData);
        }
    }

    void locateTutorial(TutorialData tutorialData)
    {
      if (tutorialData != null)
      {
            // An empty comment means an image tutorial; any other text builds a comment dialog.
            if (tutorialData.comment == string.Empty)
            {
                GameObject tutorialObj = Instantiate(tutorialPrefab);
                GUITexture gTexture = tutorialObj.GetComponent<GUITexture>();
                GUITextureToObject gTextureBase = tutorialObj.GetComponent<GUITextureToObject>();
                Tutorial tutorial = tutorialObj.GetComponent<Tutorial>();

                // Created paused. AddTutorial at the end hands it to the object tagged
                // TutorialManager.
                tutorial.Pause(true);

                // An imgName of "x" loads the Resources path "Image/Tutorial/x".
                Texture texture = (Texture)Resources.Load(TutorialImgToPath(tutorialData.imgName), typeof(Texture));
                gTexture.texture = texture;
                gTexture.transform.rotation = Quaternion.Euler(0, 0, tutorialData.angle);
                gTextureBase.position.x = tutorialData.pos.x;
                gTextureBase.position.y = tutorialData.pos.y;
                gTextureBase.scale = tutorialData.scale;
                // LEFT maps to TOP_LEFT anchoring; any other basePos value centers the image.
                gTextureBase.basePosition = (tutorialData.basePos == TutorialData.BasePos.LEFT) 
                    ? GUITextureToObject.BasePosition.TOP_LEFT : GUITextureToObject.BasePosition.CENTER;
                tutorial.appearMsg = tutorialData.appearMsg;
                tutorial.disappearMsg = tutorialData.disappearMsg;
                tutorial.subMsg = tutorialData.subMsg;
                locateMovement(tutorialObj, tutorialData.movementData);

                GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("AddTutorial", tutorialObj);
            }
            else
            {
                GameObject commentObj;
                Vector3 pos = new Vector3(tutorialData.pos.x, tutorialData.pos.y, 0);

                // pause must be exactly "yes" to get the pausing prefab. scale is compared
                // exactly, so 2.0 and 3.0 pick No2 and No3, and any other value, such as 2.5,
                // falls back to No.
                if (tutorialData.pause == "yes")
                {
                  commentObj = (GameObject)Instantiate(tutorialcommentPrefabYes, pos, Quaternion.Euler(0, 0, tutorialData.angle));
                }
                else if (tutorialData.scale == 2.0f)
                {
                  commentObj = (GameObject)Instantiate(tutorialcommentPrefabNo2, pos, Quaternion.Euler(0, 0, tutorialData.angle));
                }
                else if (tutorialData.scale == 3.0f)
                {
                  commentObj = (GameObject)Instantiate(tutorialcommentPrefabNo3, pos, Quaternion.Euler(0, 0, tutorialData.angle));
                }
                else
                {
                  commentObj = (GameObject)Instantiate(tutorialcommentPrefabNo, pos, Quaternion.Euler(0, 0, tutorialData.angle));
                }

                TutorialComment commentScr = commentObj.GetComponent<TutorialComment>();

                commentScr.background.spriteName = tutorialData.imgName;
                commentScr.appearMsg = tutorialData.appearMsg;
                commentScr.disappearMsg = tutorialData.disappearMsg;
                commentScr.comment = tutorialData.comment;
                commentScr.pause = tutorialData.pause;
                commentScr.eventMsg = tutorialData.eventMsg;
                commentScr.endPause = tutorialData.endPause;
                commentScr.basePosition = (tutorialData.basePos == TutorialData.BasePos.LEFT) 
                    ? TutorialComment.BasePosition.LEFT : TutorialComment.BasePosition.CENTER;
                commentScr.position = pos;
                commentScr.subMsg = tutorialData.subMsg;
                commentScr.linkurl = tutorialData.linkurl;
                locateMovement(commentObj, tutorialData.movementData);

                // SendMessage passes a single argument, so the dialog, its pause and its basePos
                // travel together in an object array to the object tagged Comment.
                GameObject.FindGameObjectWithTag("Comment").SendMessage("AddTutorialComments", new object[]{commentObj, tutorialData.pause, tutorialData.basePos});
            }
        }
    }

    string TutorialImgToPath(string fileName)
    {
        return "Image/Tutorial/" + fileName;
    }

    void locateMovement(GameObject obj, MovementData movementData)
    {
        // With no movement data, the object keeps its prefab's Movement values. With data, the
        // object must have a Movement component.
        if (movementData != null)
        {
            Movement movement = obj.GetComponent<Movement>();
            movement.id = movementData.id;
            movement.paths = movementData.pathList;
            movement.type = movementData.type;
            movement.onStartMove = movementData.isAutoPlay;
			movement.appearMsg = movementData.appearMsg;
        }
    }

    public void locateAI(GameObject cellObj, string ai, float delay)
    {
        CellAI cellAI = cellObj.GetComponent<CellAI>();       

        // A cell without a CellAI component gets no AI and no delay.
        if(cellAI != null)
        {
            cellAI.ai = AIStringToInstance(ai);
            cellAI.timeRate = delay;
        }
    }

    /// <summary>
    /// Maps an AI name to a new instance. An unrecognized name returns null, and a null name throws
    /// on Equals.
    /// </summary>
    public IAIBase AIStringToInstance(string ai)
    {
        IAIBase instance = null;

        if(ai.Equals("mivolia_01"))
            instance = new AI_Mivolia_01();
        else if(ai.Equals("raddy_01"))
            instance = new AI_Raddy_01();
        else if(ai.Equals("raddy_02"))
            instance = new AI_Raddy_02();
        else if(ai.Equals("fatty_01"))
            instance = new AI_Fatty_01();
        else if(ai.Equals("mivolia_s"))
            instance = new AI_Mivolia_s();
        else if(ai.Equals("nuclia_01"))
            instance = new AI_Nuclia_01();
        else if(ai.Equals("nuclia_02"))
            instance = new AI_Nuclia_02();
        else if(ai.Equals("mivolia_02"))
            instance = new AI_Mivolia_02();
        else if (ai.Equals("mivolia_03"))
            instance = new AI_Mivolia_03();
        else if (ai.Equals("super_01"))
            instance = new AI_Super_01();
        else if (ai.Equals("super_02"))
            instance = new AI_Super_02();
        else if (ai.Equals("super_03"))
            instance = new AI_Super_03();

        return instance;        
    }

    public static string GetChallengeMapPath(int nextlevel)
    {
		// Level 1 starts a new run, so the used-map list is cleared.
		if(nextlevel == 1) maplist.Clear();
        // cid and mid start at 0, so the first check sees id 0 and fails, and the loop always
        // draws at least once.
        int cid = 0;
        int mid = 0;
        drawCount = 0;

        while(!ConfirmMappath(cid * 100 + mid))
        {
            // Chapter by level: 1–2 gives 1, 3–6 gives 1 or 2, 7–10 gives 2 or 3, 11–20 gives 3 or
            // 4, 21–25 gives 4, and above 25 gives 5. Random.Range excludes its maximum. Levels
            // below 1 fall in the first band.
            if (nextlevel <= 2)
            {
                cid = 1;
            }
            else if (nextlevel <= 6)
            {
                cid = Random.Range(1,3);
            }
		    else if (nextlevel <= 10)
            {
			    cid = Random.Range(2, 4);
            }
            else if (nextlevel <= 20)
            {
                cid = Random.Range(3, 5);
            }
            else if (nextlevel <= 25)
            {
                cid = 4;
            }
            else
            {
                cid = 5;
            }

            // Maps per chapter: 14 for chapter 1, 6 for chapters 2 and 5, and 11 for chapters 3
            // and 4.
            if (cid == 1)
            {
                mid = Random.Range(1, 15);
            }
            else if (cid == 2)
            {
                mid = Random.Range(1, 7);
            }
            else if (cid == 3)
            {
                mid = Random.Range(1, 12);
            }
            else if (cid == 4)
            {
                mid = Random.Range(1, 12);
            }
            else
            {
                mid = Random.Range(1, 7);
            }
        }

        // For example, cid 3 and mid 7 give id 307 and the path "Maps/Challenge/ch3_7".
        maplist.Add(cid * 100 + mid);
		// The same id is sent with the challenge analytics events and reset to 0 when a player
		// exits from level 1.
		StaticManager.challengeMap = 100 * cid + mid;

        Debug.Log("Maps/Challenge/ch" + cid + "_" + mid);
        return "Maps/Challenge/ch" + cid + "_" + mid;      
    }	

    /// <summary>
    /// Rejects 0 and ids already in maplist; after more than 10 draws within one call it accepts
    /// anything, so duplicates are allowed then (e.g. once every map of the band was used).
    /// </summary>
    private static bool ConfirmMappath(int mapId)
    {
        // The counter passes 10 only after eleven rejected draws, so the twelfth draw in a call is
        // accepted unconditionally. Id 0 returns before the counter moves.
        if (drawCount > 10) return true;
        if (mapId == 0) return false;

        drawCount++;
        foreach (int usedId in maplist)
        {
            if (mapId == usedId) return false;
        }
        return true;
    }
}
