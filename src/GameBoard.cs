/*
 * Runs one level's board: it keeps registries of linkable cells, walls, movements and
 * source-to-target tentacle pairs, turns a mouse drag into a guide line and a tentacle cut, and
 * swaps or removes cells when they change tribe or vanish. LevelData is read in Awake so that
 * Start and the end checks can use it. End checks run once a second in CheckEnd, 0.2 seconds after
 * a cell is removed, and right after a cell converts. Each one reports through gameManager for
 * Stage games and challengeManager otherwise, and the shared isPlaying flag lets only the first
 * ending report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Board controller that other components call to register objects and to ask for cells by
/// position, tribe, distance or line of sight.
/// </summary>
public class GameBoard : PausibleBehaviour
{
	/// <summary>
	/// Set by jyOnMouseDown and cleared by jyOnMouseUp, so a release with no press before it cuts
	/// nothing.
	/// </summary>
	private bool isMouseDown = false;
	
	public GameManager gameManager;
	
	public ChallengeManager challengeManager;
	
	private int gameType;
	
	public ItemManager itemManager;
	
	public bool isDrawGuide = false;
	
	private LevelData levelData;
	
	public Timer timer;
	
	public tk2dSprite guideSpritePrefab;
	
	public float guideAxisZ = 0f;
	
	/// <summary>
	/// Width of the guide sprite prefab at scale 1; DrawGuideLine divides the line length by it to
	/// get the x scale.
	/// </summary>
	private float guideSpriteWidth;
	
	private tk2dSprite guideSprite;
		
	public float normalRadius;
	
	public float pressedRadius;
	
	/// <summary>
	/// Segment used to cut tentacles: pos1 comes from the press or the last move update, pos2 from
	/// the release.
	/// </summary>
	private Line2 mouseDragLine = Line2.zero;
	
	public DataBank dataBank = new DataBank();
	
	/// <summary>
	/// Every cell registered for linking; all tribe-based queries and the win and loss checks scan
	/// this list.
	/// </summary>
	public List<LinkHole> linkableList = new List<LinkHole>();

	public List<GameObject> wallList = new List<GameObject>();
	
	public List<Movement> moveList = new List<Movement>();
	
	/// <summary>
	/// Source-cell and target pairs; RegistTarget keeps each pair of game objects unique.
	/// </summary>
	public List<TentaclerTarget> targets = new List<TentaclerTarget>();
	
	/// <summary>
	/// Tribe the player controls; ALL lets cutTentaclers act on every active cell.
	/// </summary>
	public CellBase.Tribe ControllableTribe = CellBase.Tribe.CHLORY;
	
	private GameObject focus;
	
	/// <summary>
	/// True once DrawGuideLine has placed the focus marker; it stays true until RemoveGuideLine or
	/// destroyFocus clears it.
	/// </summary>
	private bool onfocus = false;
	
	/// <summary>
	/// Cleared by the first ending so that later checks neither end the game nor report a result
	/// again.
	/// </summary>
	private bool isPlaying = true;
	
	private Mission mission;
	
	public GameItem[] otherItem;
	
	public GameObject selectedObj;
	
	/// <summary>
	/// Set by AllAppear; in defence levels, success before time runs out needs it to be true.
	/// </summary>
	private bool allappeared = false;
	
	void Awake()
	{
		// Reads the top window's data in Awake because Start and CheckEnd read
		// levelData.missionTime.
		WindowData currentData = GameObject.FindGameObjectWithTag ("WindowManager").GetComponent<WindowManager> ().Peek ();
		
		levelData = (LevelData)currentData.GetValue ("LevelData");
	}
	
	// Use this for initialization
	void Start ()
	{
		// Stage selects gameManager and Challenge selects challengeManager everywhere below; any
		// other game type leaves 0, which falls into the challenge branches.
		if (StaticManager.gameType == GameType.Stage){
			gameType = GameType.Stage;
		}
		else if (StaticManager.gameType == GameType.Challenge){
			gameType = GameType.Challenge;
		}

		// The guide sprite is parented to the board at depth guideAxisZ and hidden until
		// DrawGuideLine shows it.
		guideSprite = (tk2dSprite)Instantiate (guideSpritePrefab);
		guideSprite.transform.parent = transform;
		guideSprite.transform.localPosition = new Vector3 (0, 0, guideAxisZ);
		guideSpriteWidth = guideSpritePrefab.GetBounds ().size.x;
		guideSprite.GetComponent<Renderer> ().enabled = false;
		// The timed end check is only requested for levels whose missionTime is above 5.
		if(levelData.missionTime > 5){
			gameObject.SendMessage("CheckEnd", SendMessageOptions.DontRequireReceiver);
		}
		
		mission = GameObject.FindGameObjectWithTag ("Mission").GetComponent<Mission>();
		
		focus = GameObject.FindGameObjectWithTag("Focus");
		
		onfocus = false;
		
	}
	
	/// <summary>
	/// Switches the capsule radius of every non-null linkable between pressedRadius and
	/// normalRadius; each linkable must carry a CapsuleCollider.
	/// </summary>
	public void SetRadius(bool isPressed)
	{
		foreach (LinkHole linkhole in linkableList) {
			if(linkhole != null){
				CapsuleCollider capsule = linkhole.gameObject.GetComponent<CapsuleCollider>();
				
				if(isPressed){
					capsule.radius = pressedRadius;
				}
				else{
					capsule.radius = normalRadius;
				}
			}
		}
	}
	
	protected override void PausibleUpdate()
	{
	}
	
	/// <summary>
	/// Loops forever, checking every second whether time has run out; before that it does nothing.
	/// </summary>
	IEnumerator CheckEnd()
	{
		while (true)
		{
			// Remaining time is missionTime times 100 minus the timer, so missionTime 30 and
			// timer.time 3000 gives 0, which already counts as expired.
			float resttime = levelData.missionTime * 100 - timer.time;
			if (resttime <= 0f)
			{
				// In defence, reaching time-out without having lost the controllable tribe is a
				// success.
				if (levelData.clearType == "defence")
				{
					if (isFailed () && isPlaying)
					{
						isPlaying = false;
						if(gameType == GameType.Stage){
							gameManager.EndPlaying ();
						}else{
							challengeManager.EndPlaying ();
						}
						Fail();
					}
					else if (isPlaying)
					{
						isPlaying = false;
						if(gameType == GameType.Stage){
							gameManager.EndPlaying ();
							gameManager.StartCoroutine("ShowSuccess");
						}else{
							challengeManager.EndPlaying ();
							challengeManager.StartCoroutine("ShowSuccess");
						}
					}
				}
				else if (levelData.clearType == "normal")
				{
					if (isSuccess () && isPlaying)
					{
						isPlaying = false;
						if(gameType == GameType.Stage){
							gameManager.EndPlaying ();
							gameManager.StartCoroutine("ShowSuccess");
						}else{
							challengeManager.EndPlaying ();
							challengeManager.StartCoroutine("ShowSuccess");
						}
					}
					else if (isPlaying)
					{
						isPlaying = false;
						if(gameType == GameType.Stage){
							gameManager.EndPlaying ();
						}else{
							challengeManager.EndPlaying ();
						}
						Fail();
					}
				}
			}
			yield return new WaitForSeconds (1f);
		}
	}
	
	/// <summary>
	/// Moves the start of the cut line, so the segment cut on release runs from the last reported
	/// point.
	/// </summary>
	void ChloryMovingUpdate(Vector3 pos)
	{
		mouseDragLine.pos1 = pos;
	}

	void jyOnMouseDown(Vector3 pos)
	{
		isMouseDown = true;
		mouseDragLine.pos1 = pos;
	}
	/// <summary>
	/// The cut happens only on release, using the full segment gathered since the press.
	/// </summary>
	void jyOnMouseUp(Vector3 pos)
	{
		if (isMouseDown)
		{
			isMouseDown = false;
			mouseDragLine.pos2 = pos;
			cutTentaclers();
		}
	}

	/// <summary>
	/// Zero-length lines change nothing. The sprite is placed at pos1, stretched along x to the
	/// line length and turned to the line angle; for example, a length of 3 with a sprite width of
	/// 2 gives an x scale of 1.5.
	/// </summary>
	public void DrawGuideLine(Line2 line)
	{
		if (line.Distance() > 0)
		{
			guideSprite.transform.localPosition = Utils.vector2to3(line.pos1, guideAxisZ);
			guideSprite.transform.localScale = new Vector3 (line.Distance () / guideSpriteWidth, 1, 1);
			guideSprite.transform.rotation = Quaternion.Euler (0, 0, line.Angle ());
			if (!guideSprite.GetComponent<Renderer> ().enabled)
				guideSprite.GetComponent<Renderer> ().enabled = true;
			
			// UIAngle is only sent for lines longer than 0.15, so very short drags do not turn the
			// selected object.
			if(line.Distance() > 0.15){
				selectedObj.SendMessage("UIAngle", line.Angle());
			}

			// Runs once per focus: it places and restarts the focus animation and tells each
			// linkable the focus point.
			if(!onfocus){
				focus.transform.position = new Vector3(line.pos1.x, line.pos1.y, -2);
				focus.GetComponent<Animation>().Stop();
				focus.GetComponent<Animation>().Play();
				onfocus = true;
				
				
				foreach (LinkHole linkableLinkHole in linkableList) {
					linkableLinkHole.gameObject.SendMessage("FocusLocation", new object[]{line.pos1.x, line.pos1.y});
				}
				
				for(int i = 0; i < otherItem.Length; i++){

					
					// Any item still in LOCKON is cancelled in the item manager, set back to
					// ready, and its LockOn animation is played in reverse at speed -1.
					if(otherItem[i].state == States.LOCKON){

						itemManager.SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type, SendMessageOptions.DontRequireReceiver);
						otherItem[i].ChangeToReady();

						otherItem[i].GetComponent<Animation>()["LockOn"].speed = -1;
						otherItem[i].GetComponent<Animation>().Play("LockOn");
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// Moves the focus marker to the fixed point (5, 5, -2) and clears onfocus so the next guide
	/// line places it again.
	/// </summary>
	public void destroyFocus(){
		if(focus != null){
			focus.transform.position = new Vector3(5, 5, -2);
			onfocus = false;
		}
	}	
	
	/// <summary>
	/// Unlike destroyFocus, this also hides the guide sprite and does not check focus for null.
	/// </summary>
	public void RemoveGuideLine()
	{
		guideSprite.GetComponent<Renderer> ().enabled = false;
		focus.transform.position = new Vector3(5, 5, -2);
		onfocus = false;
	}

	/// <summary>
	/// Removes an active cell from play: incoming tentacles head back, its own are returned and
	/// their core effects hidden, then it is unregistered, destroyed and reported to the tutorial
	/// as d(tID).
	/// </summary>
	public void Disappear (ActiveCell cell)
	{
		//바인딩된 모든 tentacler와 target를 회수한다
		if (cell.onDrawGuide)
			RemoveGuideLine ();

		CellBase tCell = cell.parent ();
		CellAI tCellAI = cell.gameObject.GetComponent<CellAI>();
		List<Tentacler> tentaclerTargetToSrc = tCellAI.GetAllTargetTo (tCell);
		
		foreach (Tentacler incoming in tentaclerTargetToSrc)
		{
			incoming.SetReturning ();
		}
		
		List<Tentacler> srcTentaclers = tCellAI.GetAllTentaclers (tCell);
		tCellAI.SetReturn (srcTentaclers);
		
		// 이펙트 제거
		foreach (Tentacler tentacler in srcTentaclers)
		{
			// Each tentacler has two halves at indexes 0 and 1, and the cores of both are hidden.
			List<Core> leftCores = tentacler.tentaclers[0].coreList;
			List<Core> rightCores = tentacler.tentaclers[1].coreList;
			
			foreach (Core left in leftCores)
			{
				left.core.gameObject.SetActive(false);
			}
			foreach (Core right in rightCores)
			{
				right.core.gameObject.SetActive(false);
			}
		}
		
		cell.SendMessage("OnUnselect");
		
		Movement movement = tCell.gameObject.GetComponent<Movement>();
		UnregistMoveObj(movement);
		linkableList.Remove (tCell);
		
		Destroy (cell.gameObject);
		
		GameObject tutorialManager = GameObject.FindGameObjectWithTag("TutorialManager");

		tutorialManager.SendMessage("OnTutorialEvent", "d("+tCell.GetComponent<LinkHole>().tID+")");
		
		// The end check runs 0.2 seconds later instead of inside this call.
		Invoke ("CheckGameEnding", 0.2f);
	}
	
	/// <summary>
	/// Does the same tentacle cleanup as Disappear(ActiveCell) but leaves the cell registered and
	/// alive.
	/// </summary>
	public void Disconnect (ActiveCell cell)
	{
		//바인딩된 모든 tentacler와 target를 회수한다
		if (cell.onDrawGuide)
			RemoveGuideLine ();
		
		CellBase tCell = cell.parent ();
		CellAI tCellAI = cell.gameObject.GetComponent<CellAI>();
		List<Tentacler> tentaclerTargetToSrc = tCellAI.GetAllTargetTo (tCell);
		
		foreach (Tentacler incoming in tentaclerTargetToSrc)
		{
			incoming.SetReturning ();
		}
		
		List<Tentacler> srcTentaclers = tCellAI.GetAllTentaclers (tCell);
		tCellAI.SetReturn (srcTentaclers);
		
		// 이펙트 제거
		foreach (Tentacler tentacler in srcTentaclers)
		{
			List<Core> leftCores = tentacler.tentaclers[0].coreList;
			List<Core> rightCores = tentacler.tentaclers[1].coreList;
			
			foreach (Core left in leftCores)
			{
				left.core.gameObject.SetActive(false);
			}
			foreach (Core right in rightCores)
			{
				right.core.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Unselects the cell before Disconnect, then removes it from the movement and linkable
	/// registries and destroys it.
	/// </summary>
	public void Disappear (InactiveCell cell)
	{
		cell.SendMessage("OnUnselect");
		
		CellBase tCell = cell.parent();
		Disconnect (cell);

		Movement movement = tCell.gameObject.GetComponent<Movement>();
		UnregistMoveObj(movement);
		linkableList.Remove (tCell);
		
		GameObject tutorialManager = GameObject.FindGameObjectWithTag("TutorialManager");
		tutorialManager.SendMessage("OnTutorialEvent", "d("+tCell.GetComponent<LinkHole>().tID+")");
		
		Destroy (cell.gameObject);
		Invoke ("CheckGameEnding", 0.2f);
	}
	
	/// <summary>
	/// Finds the tentacles aimed at this cell through the board's targets registry and sends each
	/// one back.
	/// </summary>
	public void Disconnect (InactiveCell cell)
	{
		CellBase tCell = cell.parent();
		List<Tentacler> tentaclerTargetToSrc = GetTentaclersTargetTo (tCell);
		
		foreach (Tentacler incoming in tentaclerTargetToSrc)
		{
			incoming.SetReturning ();
		}
	}
	
	/// <summary>
	/// Success is checked before failure, so a board that meets both conditions counts as a
	/// success.
	/// </summary>
	public void CheckGameEnding()
	{
		if (isSuccess () && isPlaying)
		{
			isPlaying = false;
			if(gameType == GameType.Stage){
				gameManager.EndPlaying ();
				gameManager.StartCoroutine("ShowSuccess");
			}else{
				challengeManager.EndPlaying ();
				challengeManager.StartCoroutine("ShowSuccess");
			}
		}
		else if (isFailed() && isPlaying)
		{
			isPlaying = false;
			if(gameType == GameType.Stage){
				gameManager.EndPlaying ();
			}else{
				challengeManager.EndPlaying ();
			}
			Fail();
		}
	}
	
	/// <summary>
	/// Replaces preCell with a new ActiveCell built from the character's prefab at the same parent
	/// and local position. Nothing happens unless both the character information and the old cell's
	/// information exist. The new cell takes over the old cell's information, tID, movement and
	/// targets before the old one is destroyed.
	/// </summary>
	public void ChangeToActiveCell(CellBase preCell, CellBase.Tribe tribe, CellBase.Character character, int plusSeed, IAIBase newAI, float eventInterval)
	{
		Transform preTransform = preCell.transform;
		CellBasedInformation preCellInfo = preCell.cellInformation;
		CharacterBasedInformation characterInfo = dataBank.GetCharacterInformation (character);
		string king = preCellInfo != null ? preCellInfo.king : string.Empty;
		
		if (characterInfo != null && preCellInfo != null)
		{
			GameObject newCellObj = (GameObject)Instantiate (characterInfo.characterSpritePrefab);
			ActiveCell newCell = newCellObj.GetComponent<ActiveCell>();
			newCell.transform.parent = preTransform.parent;
			newCell.transform.localPosition = preTransform.localPosition;
						
			mission.CellChange(preCell, tribe);
				
			newCell.tribe = tribe;
			newCell.character = character;
			newCell.cellInformation = preCellInfo;
			newCell.cellInformation.eventInterval = eventInterval;
			newCell.gameObject.GetComponent<LinkHole>().tID = preCell.gameObject.GetComponent<LinkHole>().tID;
			
			GameObject tutorialManager = GameObject.FindGameObjectWithTag("TutorialManager");
			tutorialManager.SendMessage("OnTutorialEvent", "o("+preCell.gameObject.GetComponent<LinkHole>().tID+"->"+tribe.ToString()+")");

			
			// Neutral cells keep their initial seed plus the bonus; any other cell starts again
			// from 10. With initSeed 20 and plusSeed 5 that gives 25, or 15 for a non-neutral
			// cell.
			if (preCell.tribe == CellBase.Tribe.NEUTRALITY)
			{
				newCell.seed = preCellInfo.initSeed + plusSeed;
			}
			else
			{
				newCell.seed = 10 + plusSeed;
			}
			
			if (preCell is ActiveCell)
			{
				ActiveCell oldActiveCell = (ActiveCell)preCell;
				// Old tentacles are returned and then moved to the new cell before the old object
				// is destroyed.
				oldActiveCell.ReturnAllTentaclers();			
				oldActiveCell.ChangeTentaclersParent(newCell);			
				if (oldActiveCell.onDrawGuide)
					RemoveGuideLine();
			}
			
			CellAI newCellAI = newCellObj.GetComponent<CellAI>();
			newCellAI.ai = newAI;
			LevelData currentLevelData = null;
			if(gameType == GameType.Stage){
				currentLevelData = gameManager.levelData;
			}else{
				currentLevelData = challengeManager.levelData;
			}
			// The AI delay is picked at random between defaultAIDelay.x and defaultAIDelay.y of
			// the active manager's level data.
			newCellAI.timeRate = UnityEngine.Random.Range(currentLevelData.defaultAIDelay.x, currentLevelData.defaultAIDelay.y);
			
			Movement oldMovement = preCell.gameObject.GetComponent<Movement>();
			Movement newMovement = newCellObj.GetComponent<Movement>();
			
			newMovement.Copy(oldMovement);
			newMovement.ChangeGameObject(newCell);
			
			// The new movement is copied from the old one, and the registry entry is swapped so
			// moveList never holds the destroyed cell's movement.
			UnregistMoveObj(oldMovement);
			RegistMoveObj(newMovement);
			
			ChangeTarget(preCell, newCell);
			
			linkableList.Remove (preCell);
			Destroy (preCell.gameObject);
			
			newCell.Initialize();
			
			itemManager.AddReadyObj(newCellObj);
			
			// Converting a cell that has a king ends the game at once: a "chlory" king is a
			// failure, a "neutrality" king is a success only when the new tribe is CHLORY, and any
			// other king is a success.
			if(king != string.Empty)
			{
				isPlaying = false;
				if(gameType == GameType.Stage){
					gameManager.EndPlaying ();
				}else{
					challengeManager.EndPlaying ();
				}
				
				if(king == "chlory"){
					Fail();
				}
				else if(king == "neutrality"){
					if(tribe == CellBase.Tribe.CHLORY){
						if(gameType == GameType.Stage){
							gameManager.StartCoroutine("ShowSuccess");
						}else{
							challengeManager.StartCoroutine("ShowSuccess");
						}
					}else{
						Fail();
					}
				}
				else{
					if(gameType == GameType.Stage){
						gameManager.StartCoroutine("ShowSuccess");
					}else{
						challengeManager.StartCoroutine("ShowSuccess");
					}
				}
			}
			
			
			// The normal end check runs after the king case; it is skipped when that case has
			// already cleared isPlaying.
			if(isSuccess() && isPlaying)
			{
				isPlaying = false;
				if(gameType == GameType.Stage){
					gameManager.EndPlaying ();
					gameManager.StartCoroutine("ShowSuccess");
				}else{
					challengeManager.EndPlaying ();
					challengeManager.StartCoroutine("ShowSuccess");
				}
			}
			else if(isFailed() && isPlaying)
			{
				isPlaying = false;
				if(gameType == GameType.Stage){
					gameManager.EndPlaying ();
				}else{
					challengeManager.EndPlaying ();
				}
				Fail();
			}
		}
	}
	
	/// <summary>
	/// Stage games play the fail coroutine on gameManager; every other type calls ChallengeFail on
	/// challengeManager.
	/// </summary>
	void Fail()
	{
		if(gameType == GameType.Stage){
			gameManager.StartCoroutine("ShowFail");
		}else{
			challengeManager.ChallengeFail();
		}
	}
		
	public void AllAppear()
	{
		allappeared = true;
	}
	
	//실패 조건 : 모든 linkhole의 tribe가 ControllableTribe가 아닐경우 종료
	public bool isFailed(){
		// Skips null entries and linkables that are not cells, so an empty board counts as failed.
		foreach (LinkHole linkableLinkHole in linkableList) {
			if(linkableLinkHole != null && linkableLinkHole is CellBase){
				CellBase cell = (CellBase) linkableLinkHole;
				if(cell.tribe == ControllableTribe){
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Unknown clear types never succeed.
	/// </summary>
	public bool isSuccess()
	{
		// Normal success means no cell belongs to a third tribe; neutral cells may remain.
		if(levelData.clearType == "normal"){
			foreach (LinkHole linkableLinkHole in linkableList) {
				if(linkableLinkHole != null && linkableLinkHole is CellBase){
					CellBase cell = (CellBase) linkableLinkHole;
					if(cell.tribe != CellBase.Tribe.NEUTRALITY && cell.tribe != ControllableTribe){
						return false;
					}
				}
			}
			return true;
		}else if(levelData.clearType == "defence"){
			// While time remains, including at exactly zero, defence success also needs
			// allappeared; once the remaining time is below zero it is always a success.
			if(levelData.missionTime*100 - timer.time >= 0){
				if(allappeared){
					foreach (LinkHole linkableLinkHole in linkableList) {
						if(linkableLinkHole != null && linkableLinkHole is CellBase){
							CellBase cell = (CellBase) linkableLinkHole;
							if(cell.tribe != CellBase.Tribe.NEUTRALITY && cell.tribe != ControllableTribe){
										return false;
							}
						}
					}
					return true;
				}else{
					return false;
				}
			}else{
				return true;
			}
		}else{
			return false;
		}
	}

	/// <summary>
	/// Points every target aimed at preLinkHole's object to postLinkHole and has the source cell
	/// update its own reference too.
	/// </summary>
	private void ChangeTarget(LinkHole preLinkHole, LinkHole postLinkHole)
	{
		foreach (TentaclerTarget target in targets)
		{
			if (target.toLinkHole.gameObject == preLinkHole.gameObject)
			{
				target.toLinkHole = postLinkHole;
				target.fromCell.ChangeTarget(preLinkHole, postLinkHole);
			}
		}
	}

	/// <summary>
	/// Only active cells of the controllable tribe, or every active cell when ControllableTribe is
	/// ALL, test their tentacles against the drag line.
	/// </summary>
	public void cutTentaclers()
	{
		foreach (LinkHole linkableLinkHole in linkableList)
		{
			if(linkableLinkHole != null && linkableLinkHole is ActiveCell){
				if(((ActiveCell)linkableLinkHole).tribe == ControllableTribe || ControllableTribe == CellBase.Tribe.ALL)
				{
					ActiveCell cell = (ActiveCell) linkableLinkHole;
					cell.CutTentacler(mouseDragLine);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds without checking for duplicates, and Remove takes out only the first match.
	/// </summary>
	public void RegistMoveObj(Movement movement)
	{
		moveList.Add (movement);
	}
	public void UnregistMoveObj(Movement movement)
	{
		moveList.Remove (movement);
	}
	
	public void RegistWallObj(GameObject wall)
	{
		wallList.Add (wall);
	}
	public void UnregistWallObj(GameObject wall, Movement movement)
	{
		wallList.Remove (wall);
		UnregistMoveObj (movement);
	}
	/// <summary>
	/// Takes the Movement from the wall itself and removes it from moveList too.
	/// </summary>
	public void UnregistWallObj(GameObject wall)
	{
		wallList.Remove (wall);
		UnregistMoveObj (wall.GetComponent<Movement>());
	}
	/// <summary>
	/// Linear scan returning a new list, which is empty when no movement matches.
	/// </summary>
	public List<Movement> GetMovementsById(int id)
	{
		List<Movement>result = new List<Movement>();
		foreach (Movement movement in moveList)
		{
			if (movement.id == id)
				result.Add (movement);
		}
		return result;
	}
	public List<Movement> GetMovementsByMsg(string msg)
	{

		List<Movement>result = new List<Movement>();
		foreach (Movement movement in moveList)
		{
			if (movement.appearMsg == msg)
				result.Add (movement);
		}
		return result;
	}
	public void RegistLinkable(LinkHole linkHole)
	{
		linkableList.Add (linkHole);
	}
	/// <summary>
	/// Objects are compared by game object, so a pair that is already registered is not added
	/// again.
	/// </summary>
	public void RegistTarget(ActiveCell fromCell, LinkHole toLinkHole)
	{
		if (!isRegistedTarget (fromCell, toLinkHole))
		{
			targets.Add (new TentaclerTarget(fromCell, toLinkHole));
		}
	}
	public bool isRegistedTarget(ActiveCell fromCell, LinkHole toLinkHole)
	{
		for (int i = 0; i < targets.Count; i++)
		{
			TentaclerTarget target = targets[i];
			if(target != null && target.fromCell != null && fromCell != null && toLinkHole != null){
				if (target.fromCell.gameObject == fromCell.gameObject && 
				    target.toLinkHole.gameObject == toLinkHole.gameObject)
				{
					return true;
				}
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Keeps scanning after a match and returns the tentacler of the last matching pair, or null
	/// when there is none.
	/// </summary>
	public Tentacler GetTentaclerTargetTo(ActiveCell fromCell, LinkHole toLinkHole)
	{
		Tentacler tentacler = null;
		foreach (TentaclerTarget target in targets)
		{
			if(target != null && target.fromCell != null && fromCell != null){
				if (target.fromCell.gameObject == fromCell.gameObject && target.toLinkHole.gameObject == toLinkHole.gameObject)
				{
					tentacler = target.fromCell.GetTentaclerTargetTo(toLinkHole);
				}
			}
		}
		return tentacler;
	}
	
	/// <summary>
	/// Adds one entry for each registered source that targets this object, whatever that source
	/// returns for it.
	/// </summary>
	public List<Tentacler> GetTentaclersTargetTo(LinkHole toLinkHole)
	{
		List<Tentacler> tentaclers = new List<Tentacler> ();
		foreach (TentaclerTarget target in targets)
		{
			if(target != null && toLinkHole != null){
				if (target.toLinkHole.gameObject == toLinkHole.gameObject)
				{
					tentaclers.Add(target.fromCell.GetTentaclerTargetTo(toLinkHole));
				}
			}
		}
		return tentaclers;
	}
	
	/// <summary>
	/// Removes only the first matching pair; the break is needed because removing inside a foreach
	/// makes the next step of the enumerator throw.
	/// </summary>
	public void UnresgistTarget(ActiveCell fromCell, LinkHole toLinkHole)
	{
		if(fromCell == null || toLinkHole == null){
			return;
		}
		foreach (TentaclerTarget target in targets)
		{
			if(target != null && target.fromCell != null){
				if (target.fromCell.gameObject == fromCell.gameObject &&
				    target.toLinkHole.gameObject == toLinkHole.gameObject)
				{
					targets.Remove (target);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes only the first pair whose source is fromCell; other targets of that cell stay
	/// registered.
	/// </summary>
	public void UnresgistTarget(ActiveCell fromCell)
	{
		if(fromCell == null){
			return;
		}
		foreach (TentaclerTarget target in targets)
		{
			if(target != null){
				if (target.fromCell.gameObject == fromCell.gameObject)
				{
					targets.Remove (target);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Inclusive x and y test against each linkable's bounds, ignoring z; it scans the whole list
	/// even after a hit.
	/// </summary>
	public bool IsPositionOfLinkable(Vector2 pos)
	{
		bool result = false;

		foreach (LinkHole linkableLinkHole in linkableList)
		{
			Bounds bounds = linkableLinkHole.GetBounds();

			if (bounds.min.x <= pos.x && bounds.max.x >= pos.x &&
				bounds.min.y <= pos.y && bounds.max.y >= pos.y)
			{
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Setting z to the bounds centre turns Contains into a 2D test; the first linkable in list
	/// order wins.
	/// </summary>
	public LinkHole GetLinkHoleOfPosition(Vector2 pos)
	{
		foreach (LinkHole linkableLinkHole in linkableList)
		{
			Bounds bounds = linkableLinkHole.GetBounds();

			if (bounds.Contains (Utils.vector2to3 (pos, bounds.center.z)))
			{
				// 위치 확인 완료 반복문 중지
				return linkableLinkHole;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the live registry itself, so changes made by callers change wallList.
	/// </summary>
	public List<GameObject> GetAllWalls()
	{
		return wallList;
	}
	
	/// <summary>
	/// Sums the total seed of active cells in the controllable tribe; inactive cells add nothing.
	/// </summary>
	public int GetTotalControllableSeed()
	{
		List<CellBase> allCells = GetAllCells();
		int seed = 0;
		foreach (CellBase cell in allCells)
		{
			if (cell != null && cell is ActiveCell && cell.tribe == ControllableTribe)
			{
				seed += ((ActiveCell)cell).getTotalSeed();
			}
		}
		return seed;
	}
	
	/// <summary>
	/// Fails as soon as any controllable active cell has a total seed below 80; with no such cells
	/// it returns true.
	/// </summary>
	public bool isSuccess601()
	{
		List<CellBase> allCells = GetAllCells();
		foreach (CellBase cell in allCells)
		{
			if (cell != null && cell is ActiveCell)
			{
				if (cell.tribe == ControllableTribe && ((ActiveCell)cell).getTotalSeed () < 80)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	public int GetTotalAllCellSeed()
	{
		List<CellBase> allCells = GetAllCells();
		int seed = 0;
		foreach (CellBase cell in allCells)
		{
			if (cell != null && cell is ActiveCell)
			{
				seed += ((ActiveCell)cell).getTotalSeed();
			}
		}
		return seed;
	}
	
	public List<CellBase> GetAllCells()
	{
		List<CellBase> result = new List<CellBase>();
		foreach (LinkHole linkableLinkHole in linkableList)
		{
			if (linkableLinkHole != null && linkableLinkHole is CellBase)
			{
				result.Add ((CellBase)linkableLinkHole);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Takes any cell of another tribe within the distance, limit included; neutral cells count,
	/// and midCell is left out because its tribe matches.
	/// </summary>
	public List<CellBase> GetAllEnemyCells(CellBase midCell, float distance)
	{
		List<CellBase> result = new List<CellBase>();
		Vector3 midPos = midCell.transform.position;
		foreach (LinkHole linkableLinkHole in linkableList)
		{
			if (linkableLinkHole != null && linkableLinkHole is CellBase)
			{
				CellBase cell = (CellBase) linkableLinkHole;
				Vector3 tarPos = cell.transform.position;
				if ((midCell.tribe != cell.tribe) &&
				    (Vector3.Distance (midPos, tarPos) <= distance))
				{
					result.Add ((CellBase)linkableLinkHole);
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// A ray toward the target that hits something on layer 18 within the distance between the two
	/// cells means the target cannot be reached.
	/// </summary>
	public bool IsRechable(LinkHole fromLinkHole, LinkHole toLinkHole)
	{
		Vector3 fromVector = fromLinkHole.transform.position;
		Vector3 toVector = toLinkHole.transform.position;
		float distance = Vector3.Distance (fromVector, toVector);
		Ray fromRay = new Ray (fromVector, toVector - fromVector);
		
		if (Physics.Raycast (fromRay, distance, 1<<18))
		{
			return false;
		}
		else
		{
			return true;
		}
		
	}
	
	/// <summary>
	/// Like GetAllEnemyCells, but it also leaves out neutral cells and cells that IsRechable
	/// blocks.
	/// </summary>
	public List<CellBase> GetAllRechableEnemyCells(CellBase midCell, float distance)
	{
		List<CellBase> result = new List<CellBase>();
		Vector3 midPos = midCell.transform.position;
		foreach (LinkHole linkableLinkHole in linkableList)
		{
			if (linkableLinkHole is CellBase && linkableLinkHole != null)
			{
				CellBase cell = (CellBase) linkableLinkHole;
				Vector3 tarPos = cell.transform.position;
				if ((midCell.tribe != cell.tribe) &&
				    (cell.tribe != CellBase.Tribe.NEUTRALITY) &&
				    (Vector3.Distance (midPos, tarPos) <= distance) &&
				    IsRechable(midCell, cell))
				{
					result.Add ((CellBase)linkableLinkHole);
				}
			}
		}
		return result;
	}
	
}

/// <summary>
/// One pair in the board's targets registry: the active cell sending a tentacle and the linkable it
/// aims at.
/// </summary>
public class TentaclerTarget
{
	public ActiveCell fromCell;
	public LinkHole toLinkHole;
	
	public TentaclerTarget(ActiveCell fromCell, LinkHole toLinkHole)
	{
		this.fromCell = fromCell;
		this.toLinkHole = toLinkHole;
	}
}
