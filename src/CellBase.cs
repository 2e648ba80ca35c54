/*
 * Base for board cells that holds seed, level, tribe and character and turns raw input calls into
 * abstract mouse hooks. Setting seed clamps it to the cell's maximum, notifies the seed display
 * objects and recomputes level. The level setter accepts only values from 1 to 3, then refreshes
 * level objects and calls Initialize. Invalidate only raises a flag, and the subclass's invalidate
 * runs on the next update. OnLinked and Attacked start a displacement effect on linkEffectObjs,
 * which PausibleUpdate moves out and back in timed steps.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CellBase : LinkHole, IPool {
	public GameObject crown;
	public GameBoard gameBoard = null;
	public Vector3 centerPos;       // the center position of the cell
	protected LinkHole linkHole;
	/// <summary>
	/// Public field; writing it directly skips the clamping, notifications and level update done by
	/// the seed property.
	/// </summary>
	[SerializeField]  public int _seed;     // Quantity of seed
	/// <summary>
	/// Set by Invalidate and cleared after invalidate runs, so several calls before the next update
	/// cause one refresh.
	/// </summary>
	bool updateFlag = false;
	[SerializeField]  int _level = -1;
	[SerializeField] Character _character;
	public Tribe tribe;       // the tribe that the cell currently belong to
	public enum Tribe
	{
		CHLORY,
		ASTRAL,
		FATTY,
		NUCLIA,
		MIVOLIA,
		RADDY,
		NEUTRALITY,
		ALL,
		NONE,
	}
	public enum Character
	{
		CHLORY,
		ASTRAL,
		FATTY,
		NUCLIA,
		MIVOLIA,
		RADDY,
		NEUTRALITY,
		NONE,
	}

	public CellBasedInformation cellInformation;
	public CharacterBasedInformation characterInformation;
	public float touchRadius = 0.5f;
	public Occupy occupy = new Occupy(Tribe.NEUTRALITY, Character.NEUTRALITY, 0);
	
	protected Line2 mouseDragLine = Line2.zero;	
	
	[SerializeField]  List<GameObject> seedObjs = new List<GameObject>();
	[SerializeField]  List<GameObject> levelObjs = new List<GameObject>();

	public enum LinkEffectState
	{
		NONE,
		FORWARD,
		BACKWARD,
	}
	public GameObject[] linkEffectObjs;
	public GameObject CharacterAnimation;
	public float[] linkEffectMag;
	public float linkEffectDist;
	public AudioClip soundLink;
	LinkEffectState linkEffectState = LinkEffectState.NONE;
	Vector3 linkEffectMovePos = Vector3.zero;
	Vector3 linkEffectDiffPos = Vector3.zero;
	public float linkEffectTimeRate;
	float linkEffectTimeSum;
	public float velocity = 0.1f;
	Mission mission = null;

	
	public AudioClip soundApeear;
	
	protected abstract void invalidate();
	protected abstract bool isOccupied();
	protected abstract void occupied(Tribe tribe, Character character, int marginPower, IAIBase newAI, float eventInterval);
	protected abstract void mouseDown(Vector3 mousePos);
	protected abstract void mouseMove(Vector3 mousePos);
	protected abstract void mouseUp(Vector3 mousePos);
	public abstract int GetSeed();
	public abstract void AddSeed(int plusSeed, Tribe tribe, Character character, IAIBase newAI, float eventInterval);
	public abstract int getTotalSeed();
	protected abstract void AddOccupyPower(Tribe tribe, Character character, int power);
	public abstract void Initialize();

	public int seed
	{
		get { return _seed; }
		set 
		{
			// Only the upper bound is enforced: with maxSeed 99, assigning 120 stores 99.
			_seed = Mathf.Min(value, cellInformation.maxSeed); 
			invalidateSeedObjs();
			// getLevelFromSeed gives -1 without characterInformation, and the level setter ignores
			// that value.
			level = this.getLevelFromSeed();
		}
	}

	public int level
	{
		get { return _level; }
		set 
		{ 
			// Unchanged or out-of-range values are silently ignored, so Initialize runs only on a
			// real change.
			if(_level != value && value >= 1 && value <= 3)
			{
				_level = value;
				this.invalidateLevelObjs();
				this.Initialize();
			}
		}
	}

	public Character character
	{
		get { return _character; }
		set 
		{ 
			_character = value; 
			// Relies on gameBoard, which Awake assigns.
			characterInformation = gameBoard.dataBank.GetCharacterInformation(_character);
		}
	}

	public void jyOnMouseDown(Vector3 pos)
	{
		// The drag line starts at the cell's 2D position; dragging moves only its far end.
		mouseDragLine.pos1 = mouseDragLine.pos2 = Utils.vector3to2(transform.position);
		mouseDown(pos);
	}

	public void jyOnMouseUp(Vector3 pos)  
	{
		mouseUp(pos);
	}

	public void jyOnMouseDrag(Vector3 pos)  
	{
		mouseDragLine.pos2 = pos;
		mouseMove(pos);
	}

	public void jyOnMouseOver(Vector3 pos)  
	{
		gameObject.SendMessage("OnSelect");
	}

	public void jyOnMouseExit(Vector3 pos)  
	{
		gameObject.SendMessage("OnUnselect");
	}

	public new void Awake()
	{
		base.Awake();
		gameBoard = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		centerPos = transform.position;
		linkHole = gameObject.GetComponent<LinkHole>();
		characterInformation = gameBoard.dataBank.GetCharacterInformation(_character);
		mission = GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>();
	}

	public new void Start()
	{
		base.Start();
		// Writes _level directly, bypassing the 1 to 3 check and Initialize.
		_level = this.getLevelFromSeed();
		this.invalidateSeedObjs();
		this.invalidateLevelObjs();
	}

	public void SoundApeear()
	{
		if(soundApeear != null)
			AudioManager.instance.PlayEffect(soundApeear);
	}
	
	public Vector3 GetCenterPoint()
	{
		return transform.position;
	}

	public Vector3 GetLinkPoint(Vector3 pos)
	{
		return linkHole.GetLinkPoint(pos);
	}
	
	protected override void PausibleUpdate()
	{
		if(updateFlag) {
			this.invalidate();
			updateFlag = false;
		}

		// The effect advances only when the timer reaches linkEffectTimeRate, and each step uses
		// the whole accumulated time as dt.
		linkEffectTimeSum += Time.deltaTime;
		if(linkEffectTimeSum >= linkEffectTimeRate)
		{
			float dt = linkEffectTimeSum;
			linkEffectTimeSum = 0f;

			bool change = false;
			if(linkEffectState != LinkEffectState.NONE)
			{
				// Example: velocity 0.1 and dt 0.5 give steps of length 0.05, so with
				// linkEffectDist 0.2 FORWARD lasts four steps; BACKWARD then returns at a tenth of
				// that speed.
				Vector3 moveVec = linkEffectMovePos*dt;
				if(linkEffectState == LinkEffectState.BACKWARD)
					moveVec *= 0.1f;

				for(int i=0; i<linkEffectObjs.Length; i++)
				{
					linkEffectObjs[i].transform.localPosition += moveVec*linkEffectMag[i];
				}

				// BACKWARD ends when a step is at least as long as the offset left before that
				// step.
				if(linkEffectState == LinkEffectState.BACKWARD && Vector3.Distance(Vector3.zero, moveVec) >= Vector3.Distance(Vector3.zero, linkEffectDiffPos))
				{
					linkEffectDiffPos += moveVec;
					change = true;
				}
				else	linkEffectDiffPos += moveVec;
				
				if(linkEffectState == LinkEffectState.FORWARD && Vector3.Distance(Vector3.zero, linkEffectDiffPos) >= linkEffectDist)
				{
					change = true;
				}
				
				if(change && linkEffectState == LinkEffectState.FORWARD)
				{
					linkEffectMovePos *= -1f;
					linkEffectState = LinkEffectState.BACKWARD;
				}
				else if(change && linkEffectState == LinkEffectState.BACKWARD)
				{
					linkEffectState = LinkEffectState.NONE;

					// Removes the leftover offset, scaled per object like the moves, so each
					// object ends where it started.
					for(int i=0; i<linkEffectObjs.Length; i++)
						linkEffectObjs[i].transform.position -= linkEffectDiffPos*linkEffectMag[i];
					linkEffectDiffPos = Vector3.zero;
				}
			}
		}




	}

	public void Invalidate()
	{
		updateFlag = true;
	}

	public void UnlinkedTetacler(Character character)
	{

	}
	
	public GameBoard GetGameBoard()
	{
		return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	#region Util function
	
	private void invalidateLevelObjs()
	{
		foreach(var obj in levelObjs)
		{
			if(obj != null)
				obj.SendMessage("OnLevelChange", _level, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SendMessage("OnLevelChangeCell", _level);
	}
	
	private void invalidateSeedObjs()
	{
		foreach(var obj in seedObjs)
		{
			if(obj != null)
				obj.SendMessage("OnSeedChange", _seed, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private int getLevelFromSeed()
	{
		if(characterInformation != null)
			return characterInformation.getLevel(this.getTotalSeed());
		else
			return -1;
	}

	#endregion
	
	public class Occupy
	{
		public Tribe tribe;
		public Character character;
		public int power;
		public Occupy(Tribe tribe, Character character, int power)
		{
			this.tribe = tribe;
			this.character = character;
			this.power = power;
		}
	}

	protected override void OnLinked(GameObject obj)
	{
		if(CharacterAnimation != null)
			CharacterAnimation.SendMessage("RefreshAnimation");

		// Undoes any effect still in progress before starting the new one.
		if(linkEffectDiffPos != Vector3.zero)
		{
			for(int i=0; i<linkEffectObjs.Length; i++)
			{
				linkEffectObjs[i].transform.position -= linkEffectDiffPos*linkEffectMag[i];
			}
		}

		linkEffectDiffPos = Vector3.zero;
		// The angle is in degrees; the lines below convert it to radians to move along the
		// tentacler.
		float angle = obj.GetComponent<Tentacler>().tentaclers[Tentacler.LEFT].line.Angle();
		
		linkEffectDiffPos = Vector3.zero;
		linkEffectMovePos = Vector3.zero;
		linkEffectMovePos.x = velocity * Mathf.Cos(angle/180*Mathf.PI);
		linkEffectMovePos.y = velocity * Mathf.Sin(angle/180*Mathf.PI);
		linkEffectState = LinkEffectState.FORWARD;

		AudioManager.instance.PlayEffect(soundLink);
		
		// Event text has the form l(parent tID->this cell's tID).
		GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "l(" + obj.GetComponent<Tentacler>().parentCell.GetComponent<LinkHole>().tID + "->" + gameObject.GetComponent<LinkHole>().tID + ")");
		mission.Link(obj.GetComponent<Tentacler>().parentCell.GetComponent<CellBase>().tribe, this.tribe);

		if(CharacterAnimation != null)
			CharacterAnimation.SendMessage("AttackedByChlory");
	}

	private void Attacked(GameObject obj)
	{
		if(linkEffectDiffPos != Vector3.zero)
		{
			for(int i=0; i<linkEffectObjs.Length; i++)
			{
				linkEffectObjs[i].transform.position -= linkEffectDiffPos*linkEffectMag[i];
			}
		}
		
		linkEffectDiffPos = Vector3.zero;
		linkEffectMovePos = Vector3.zero;
		// The attack effect always pushes toward negative x and y, whichever side the attacker is
		// on.
		linkEffectMovePos.x = velocity * -1;
		linkEffectMovePos.y = velocity * -1;
		linkEffectState = LinkEffectState.FORWARD;
	}

	public void OnPoolActive()
	{
		return;
	}
	
	public void OnPoolDeactive()
	{
		return;
	}
}
