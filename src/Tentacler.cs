/*
 * Moves one tentacle from its parent ActiveCell to a LinkHole through State: LINKING grows it,
 * LOCKING settles it at the line's midpoint, LINKED and LOCKED pass seeds along its cores, and
 * RETURNING pulls both halves back to NONE. PausibleUpdate advances length and state, and
 * LateUpdate corrects length against the current target line and invalidates both halves once per
 * changed frame. Growth takes seeds from the parent cell and pops cores from the pool; LEFT is the
 * part joined to the parent, RIGHT the piece left by a cut. SetTarget sets the target, line and
 * starting state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tentacler : PausibleBehaviour
{
	public static int LEFT=0;
	public static int RIGHT=1;
	public ActiveCell parentCell;
	public LinkHole targetLinkHole;
	public State state;
	private bool isMoved;
	private bool isUpdate;
	private PoolManagerCustom pool;
	private bool isAnimate;
	public GameObject tentaclebase;
	public bool isDestory;
	public TentaclerInformation information;
	private int numOfCore;
	public TentaclerBase[] tentaclers=new TentaclerBase[2];
	public int depositedSeed{
		get
		{
			int value=tentaclers[LEFT].depositedSeed;
			value+=tentaclers[RIGHT].depositedSeed;
			return value;
		}
	}
	public Line2 _targetLine;
	private float spreadTimeSum;
	public AudioClip soundReturn;
	private Mission mission;
	private Line2 targetLine
	{
		get
		{
			return _targetLine;
		}
		set
		{
			// Only a changed endpoint re-aims both halves and re-anchors LEFT at the new start, so
			// identical lines from OnTranslate do nothing.
			if(_targetLine==null||_targetLine.pos1!=value.pos1||_targetLine.pos2!=value.pos2)
			{
				_targetLine=value;
				setTargetAngle();
				tentaclers[LEFT].line.pos1=_targetLine.pos1;
			}
		}
	}
	void Awake()
	{
		pool=GameObject.FindGameObjectWithTag("PoolManager").GetComponent<PoolManagerCustom>();
		tentaclers[LEFT]=new TentaclerBase(information.tentaclerSpritePrefab,this);
		tentaclers[LEFT].baseSprite.gameObject.GetComponent<LeftTentaclerBase>().receiver=this.gameObject;
		tentaclers[RIGHT]=new TentaclerBase(information.tentaclerSpritePrefab,this);
		mission=GameObject.FindGameObjectWithTag("Mission").GetComponent<Mission>();
	}
	void Start()
	{
		initTentaclers(parentCell.GetCenterPoint());
	}
	protected override void PausibleUpdate ()
	{
		float deltaTime=Time.deltaTime;
		if(this.state==State.LINKING||this.state==State.LOCKING)
		{
			// isAnimate makes the parent's ExtractAnimation fire once per extension; RETURNING
			// clears it and sends ReturnAnimation.
			if (!this.isAnimate) {
				this.isAnimate = true;
				parentCell.SendMessage ("ExtractAnimation", new object[]{ gameObject, this.targetLine.Angle () });
			}
			bool isLastMove;
			bool existTargetMe;
			float moveDist=getMoveDistance(deltaTime,out isLastMove,out existTargetMe);
			moveTentaclerDistance(moveDist);
			isUpdate=true;
			// A LINKING tentacle at its stop point turns LOCKING if the board reported a tentacle
			// for this target and parent, else tells the target it is linked; a finishing LOCKING
			// tentacle retracts from a FATTY cell and otherwise becomes LOCKED.
			if(isLastMove)
			{
				if(this.state==State.LINKING)
				{
					if(existTargetMe)
					{
						this.state=State.LOCKING;
					}
					else
					{
						targetLinkHole.SendMessage("OnLinked",gameObject, SendMessageOptions.DontRequireReceiver);
						this.state=State.LINKED;
					}
				}
				else if(this.state==State.LOCKING)
				{
							//target이 과육일 경우 return상태로 전환
							if(targetLinkHole is ActiveCell && ((ActiveCell)targetLinkHole).tribe==CellBase.Tribe.FATTY)
							{
								SetReturning();
							}else{
						GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent","lo("+parentCell.tID+"->"+targetLinkHole.tID+")");
					
						this.state=State.LOCKED;
							}
				}
			}
			// Growth stops once the parent holds one seed or fewer.
			if(parentCell.seed<=1&&state==State.LINKING)
			{	
				SetReturning();
			}
		}
		else if(this.state==State.LINKED||this.state==State.LOCKED)
		{
		}
		else if(this.state==State.RETURNING)
		{
			// Each step is clamped to the remaining length so both halves land exactly on 0, as
			// the equality test below needs; e.g. 0.3 left with a 0.5 step removes 0.3.
			float leftStep=Mathf.Min(deltaTime*information.GetReturningRate(parentCell.level,parentCell.seed),tentaclers[LEFT].distance);
			float rightStep=Mathf.Min(deltaTime*information.GetReturningRate(parentCell.level,parentCell.seed),tentaclers[RIGHT].distance);
			tentaclers[LEFT].distance-=leftStep;
			tentaclers[RIGHT].distance-=rightStep;
			isUpdate=true;
			if (isAnimate) {
				isAnimate = false;
				parentCell.SendMessage ("ReturnAnimation", gameObject);
			}
			if(tentaclers[LEFT].distance==0&&tentaclers[RIGHT].distance==0)
			{
				this.state=State.NONE;
				tentaclers[LEFT].removeAllCore();
				tentaclers[RIGHT].removeAllCore();
				numOfCore=0;
				// LEFT's seeds return to the parent, RIGHT's are injected into the target, and
				// then the target is dropped.
				parentCell.seed+=tentaclers[LEFT].depositedSeed;
				tentaclers[LEFT].depositedSeed=0;
				if(targetLinkHole!=null)
					targetLinkHole.OnInjectSeed(new object[]{this,tentaclers[RIGHT].depositedSeed});
				tentaclers[RIGHT].depositedSeed=0;
				targetLinkHole=null;
			}
		}
		if(state==State.LINKED||state==State.LOCKED)
		{
			spreadTimeSum+=Time.deltaTime;
			if(spreadTimeSum> information.GetSpreadRate(parentCell.level,parentCell.seed))
			{
				// Subtracting the rate rather than zeroing keeps the overshoot for the next tick.
				spreadTimeSum-=information.GetSpreadRate(parentCell.level,parentCell.seed);
				List<Core> coreList=tentaclers[LEFT].coreList;
				// Each flag moves one core toward index 0, where a seed is injected; e.g. F,F,T
				// becomes F,T,T, nothing is injected, and clearing the last gives F,T,F.
				for(int i=0;i<coreList.Count-1;i++)
				{
					coreList[i].isContainSeed=coreList[i+1].isContainSeed;
				}
				if(coreList.Count>0&&coreList[0].isContainSeed)
				{
					coreList[0].isContainSeed=false;
					targetLinkHole.OnInjectSeed(new object[]{this,1});
				}
				// Cleared after the injection, so the seed of a single core still reaches the target.
				// Throws when coreList is empty.
				coreList[coreList.Count-1].isContainSeed=false;
			}
		}

		if(isDestory&&this.state==State.NONE)
		{
			parentCell.tentaclerList.Remove(this);
			Destroy(this.gameObject);
		}
	}
	void LateUpdate()
	{
		if(this.isUpdate)
		{
			// The margin is reapplied only when it is at least 0.0001 or the parent moved, so a
			// settled tentacle is not nudged every frame.
			if(this.state==State.LINKED||this.state==State.LOCKED)
			{
				bool existTargetMe;
				float marginDist=getMarginDistance(out existTargetMe);
				if(Mathf.Abs(marginDist)>=0.0001f||isMoved)
				{
					moveTentaclerDistance(marginDist);
					isMoved=false;
				}
			}
			
		}
		if(this.isUpdate)
		{
			this.isUpdate=false;
			
			tentaclers[LEFT].Invalidate();
			tentaclers[RIGHT].Invalidate();
		}
	}
	/// <summary>
	/// 씨앗을 목적지로 이동시킨다. 실패할 경우 false 를 리턴
	/// </summary>
	public bool transferSeed()
	{
		List<Core> coreList=tentaclers[LEFT].coreList;
		// Seeds enter at the last core and shift toward index 0 each spread tick; no cores or a
		// loaded last core gives false.
		if(coreList.Count>0&&!coreList[coreList.Count-1].isContainSeed)
		{
			coreList[coreList.Count-1].isContainSeed=true;
			return true;
		}
		return false;
	}
	
	//이동량 만큼 Distance조절 및 씨앗, 코어 Transform 조절
	private void moveTentaclerDistance(float moveDist)
	{
		

		tentaclers[LEFT].distance=tentaclers[LEFT].distance+moveDist;
		float dist=tentaclers[LEFT].distance;
		int lastDeposit=tentaclers[LEFT].depositedSeed+tentaclers[RIGHT].depositedSeed;


		// Seeds needed for the new length minus those held; e.g. seed distance 2 and length 5 need
		// 2+1=3, so with 1 held, 2 leave the parent; a shorter length gives a negative count that
		// returns seeds.
		int howManySeedMustBeHere=getSeedOfDistance(dist)+1-lastDeposit;//늘어난 seed수
		int cellLeft=parentCell.seed-howManySeedMustBeHere;
		//seed갯수 체크 및 이동처리

		tentaclers[LEFT].depositedSeed+=howManySeedMustBeHere;
		parentCell.seed=cellLeft;

		// An empty parent forces retraction and skips the core update.
		if (parentCell.seed <= 0) {
			SetReturning ();
			return;
		}
		//core갯수 체크 및 이동 처리
		while(numOfCore<getNumberOfCoreOfDistance(dist))
		{
			GameObject newCore=pool.Pop("Core",information.coreSpritePrefab);
			tk2dSprite spr=newCore.GetComponent<tk2dSprite> ();
			spr.spriteId=spr.GetSpriteIdByName(information.coreSpriteName);
			Core core=new Core(newCore,(numOfCore)*information.GetCoreGap(parentCell.level,parentCell.seed));
			
			tentaclers[LEFT].attachCoreOnReverseDistance(core,information.coreAxisZ);
			numOfCore++;
		}
	}
	private float getMoveDistance(float deltaTime,
	                              out bool isLastMove,
	                              out bool existTargetMe)
	{
		float marginDistance=getMarginDistance(out existTargetMe);
		float deltaDistance=getDeltaDistance(deltaTime);
		
		// Signed step capped by the gap; e.g. margin -3 with step 1 moves -1, while margin 0.4
		// with step 1 moves 0.4 and ends the move.
		float moveDistance=Mathf.Min(Mathf.Abs(marginDistance),deltaDistance)
			*((marginDistance<0)?(-1):(1));
		if(Mathf.Abs(marginDistance)<=deltaDistance)
		{
			isLastMove=true;
			
		}
		else
		{
			isLastMove=false;
		}
		return moveDistance;
		
	}
	private float getDeltaDistance(float deltaTime)
	{
		if(parentCell==null)
		{
			Destroy(gameObject);
		}
		float deltaDistance=0;
		// Only LINKING and LOCKING grow; every other state yields 0.
		if(state==State.LINKING)
			deltaDistance=(deltaTime*information.GetLinkingRate(parentCell.level,parentCell.seed));
		else if(state==State.LOCKING)
			deltaDistance=(deltaTime*information.GetLockingRate(parentCell.level,parentCell.seed));
		return deltaDistance;
	}
	private float getMarginDistance(out bool existTargetMe)
	{
		if(parentCell==null)
		{
			Destroy(gameObject);
		}
		float marginDistance=0;
		Tentacler targetEnemyTentacler=null;
		// Exact type match, so subclasses of ActiveCell get no board lookup.
		if(targetLinkHole.GetType()==typeof(ActiveCell))
		{
			targetEnemyTentacler=parentCell.GetGameBoard().GetTentaclerTargetTo((ActiveCell)targetLinkHole,parentCell);
		}
		if(targetEnemyTentacler==null)
		{
			existTargetMe=false;
			marginDistance=targetLine.Distance()-tentaclers[LEFT].distance;
		}else
		{
			
			existTargetMe=true;
			if(this.state==State.LINKING)
			{
				marginDistance=targetLine.Distance()-tentaclers[LEFT].distance-targetEnemyTentacler.tentaclers[LEFT].distance;
			}
			else if(this.state==State.LOCKING||state==State.LOCKED)
			{
				marginDistance=targetLine.Distance()/2-tentaclers[LEFT].line.Distance();
			}
		}
		return marginDistance;
	}

	public void SetTarget(LinkHole targetLinkHole)
	{
		this.targetLinkHole=targetLinkHole;
		// p1 is the parent's link point toward the target's position, p2 the target's link point
		// toward p1.
		Vector3 p1=parentCell.GetLinkPoint(targetLinkHole.transform.position);
		Vector3 p2=targetLinkHole.GetLinkPoint(p1);
		this.targetLine=new Line2(p1,p2);
		Tentacler targetEnemyTentacler=null;
		if(targetLinkHole.GetType()==typeof(ActiveCell))
		{
			targetEnemyTentacler=parentCell.GetGameBoard().GetTentaclerTargetTo((ActiveCell)targetLinkHole,parentCell);
		}
		// A same-tribe board tentacle is recalled and this one links; another tribe's LINKED one
		// is forced into LOCKING with this one and mission.Reverse runs; otherwise plain LINKING.
		if((targetEnemyTentacler!=null)&&targetEnemyTentacler.parentCell.tribe==parentCell.tribe){
			targetEnemyTentacler.SetReturning();
			this.state=State.LINKING;
		}else if(targetEnemyTentacler!=null&&targetEnemyTentacler.state==State.LINKED){
			this.state=State.LOCKING;
			targetEnemyTentacler.state=State.LOCKING;
			mission.Reverse();
		}else{
			this.state=State.LINKING;
		}
	}
	//테트라포트와 한쪽링크용  각도 셋팅 함수
	public void setTargetAngle()
	{
		float angle=targetLine.Angle();
		tentaclers[LEFT].angle=angle;
		// RIGHT faces the other way, e.g. 270 gives 90.
		tentaclers[RIGHT].angle=(angle+180)%360;
		if(tentaclebase!=null){
			tentaclebase.transform.localRotation=Quaternion.Euler(0, 0, angle);
		}
		}

	private void readyTentaclers()
	{
		setTargetAngle();
	}
	private void initTentaclers(Vector3 centerPos)
	{
		tentaclers[LEFT].line=new Line2(centerPos,centerPos);
		tentaclers[LEFT].distance=0;
		tentaclers[RIGHT].line=new Line2(centerPos,centerPos);
		tentaclers[RIGHT].distance=0;
	}

	/// <summary>
	/// Cut the tentacler the gived length.
	/// </summary>
	/// <param name='leftDistance'>
	/// Left distance.
	/// </param>
	public void CutTentacler(float leftDistance)
	{
		if(parentCell==null)
		{
			Destroy(gameObject);
		}
		if(state==State.LINKED)
		{
			// Only a LINKED tentacle is split: RIGHT starts where LEFT's line ends and takes the
			// remaining length and the cores past the cut.
			float originDistance=tentaclers[LEFT].distance;
			tentaclers[RIGHT].line.pos1=tentaclers[LEFT].line.pos2;
			tentaclers[LEFT].distance=leftDistance;
			tentaclers[RIGHT].distance=(originDistance-leftDistance);
			List<Core> lostCore=tentaclers[LEFT].reallocateCoreList(originDistance);
			tentaclers[RIGHT].allocateCoreList(lostCore);
			// e.g. length 10 cut at 4 with seed distance 2 leaves RIGHT 6, so 6/2+1 = 4 seeds move
			// from LEFT to RIGHT.
			int cutOffSeed=getSeedOfDistance(tentaclers[RIGHT].distance)+1;
			
			tentaclers[LEFT].depositedSeed-=cutOffSeed;
			tentaclers[RIGHT].depositedSeed=cutOffSeed;
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent","c("+parentCell.tID+"->"+targetLinkHole.tID+")");
			

			mission.Cut(targetLinkHole);
		}
		SetReturning();
	}
	//특수상황 cut, 테트라포드 뒤로끌어당김
	public void CutTentacler2()
	{
		if(parentCell==null)
		{
			Destroy(gameObject);
		}
		if(state==State.LINKED)
		{

		
			float originDistance=tentaclers[LEFT].distance;
			tentaclers[RIGHT].line.pos1=tentaclers[LEFT].line.pos2;
			// RIGHT gets zero length while LEFT keeps its full length, so cutOffSeed is 0+1 = 1.
			tentaclers[RIGHT].distance=0;
			List<Core> lostCore=tentaclers[LEFT].reallocateCoreList(originDistance);
			tentaclers[RIGHT].allocateCoreList(lostCore);
			int cutOffSeed=getSeedOfDistance(tentaclers[RIGHT].distance)+1;
			
			tentaclers[LEFT].depositedSeed-=cutOffSeed;
			tentaclers[RIGHT].depositedSeed=cutOffSeed;
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent","c("+parentCell.tID+"->"+targetLinkHole.tID+")");
			
			mission.Cut(targetLinkHole);


		}
		SetReturning();
	}
	public void SetReturning()
	{
			if(soundReturn!=null)
				AudioManager.instance.PlayEffect(soundReturn);
		
		if(targetLinkHole!=null)
		{
			// OnUnlinked goes out only once the tentacle reached or locked; a LINKING one retracts
			// without it.
			if((this.state==State.LINKED)||(this.state==State.LOCKED)||(this.state==State.LOCKING))
			{
				targetLinkHole.SendMessage("OnUnlinked",parentCell.gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}
		parentCell.GetGameBoard().UnresgistTarget(parentCell,targetLinkHole);
		this.state=State.RETURNING;
	}
	public void Destroy()
	{
		Destroy(this.gameObject);
	}
	private int getSeedOfDistance(float distance)
	{
		// Truncating cast: length 5 with seed distance 2 gives 2.
		return (int)(distance/information.GetSeedDistance(parentCell.level,parentCell.seed));
	}
	private int getNumberOfCoreOfDistance(float distance)
	{
		// The +1 keeps one core even at length 0.
		return (int)(distance/information.GetCoreDistanceGap(parentCell.level,parentCell.seed))+1;
	}
	public void OnTranslate(Vector3 centerPos)
	{
		// isMoved makes LateUpdate reapply even a tiny margin; in NONE the collapsed halves are
		// just re-centred.
		isMoved=true;
		if(this.state==State.NONE)
		{
			initTentaclers(centerPos);
		}
		else if(parentCell!=null&&targetLinkHole!=null)
		{
			Vector3 p1=parentCell.GetLinkPoint(targetLinkHole.transform.position);
			Vector3 p2=targetLinkHole.GetLinkPoint(p1);
			this.targetLine=new Line2(p1,p2);
			isUpdate=true;
		}
	}
	public void OnTranslateTarget(Vector3 targetPos)
	{
		if(this.state!=State.NONE)
		{
			Vector3 p1=parentCell.GetLinkPoint(targetPos);
			Vector3 p2=targetLinkHole.GetLinkPoint(p1);
			this.targetLine=new Line2(p1,p2);
			isUpdate=true;
		}
	}
	/// <summary>
	/// Moving or locked tentacles retract; a LINKED one is cut at the distance from the parent's
	/// centre to the first contact point.
	/// </summary>
	void OnCollisionCut(Collision collision)
{
	if(state==State.LINKING||state==State.LOCKING||state==State.LOCKED)
		{
			SetReturning();
		
	}
	else if(state==State.LINKED)
	{
		Vector3 collisionPos=collision.contacts[0].point;
		float leftDist=new Line2(parentCell.GetCenterPoint(),collisionPos).Distance();
		CutTentacler(leftDist);
	}
}
	public void OnPauseAni(bool play)
	{
		base.OnPauseAni (play);

	}
	public enum State
	{
		NONE,
		LINKING,
		LINKED,
		RETURNING,
		LOCKING,
		LOCKED,
	}
}
