/*
 * Moves its GameObject along a list of MovePaths on every unpaused frame, keeping the current path
 * in curPathIndex and the time within it in timeSum. LOOP cycles the paths while playing. LATCH
 * and MESSAGE run to the last path and hold there, then run back to the first path on OnStop.
 * BREAK waits out the first path, spawns break particles and destroys the object. Position changes
 * are broadcast as OnTranslate, and a path with zero or negative duration tells the GameBoard to
 * disconnect or remove the cell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Movement : PausibleBehaviour {
    public enum Type {
        LATCH, LOOP, BREAK, MESSAGE
    }

    public Type type = Type.LOOP;

    private Vector3 centerPos = Vector3.zero;
    public List<MovePath> paths = new List<MovePath>();
    public int id = -1;
    public int curPathIndex = 0;
    public float curTime = 0.0f;
    public float timeSum = 0.0f;
    public bool onStartMove = false;
    public bool isPaused = false;
    public bool _isReverse = false;  // Don't touch outside this script.

    private GameBoard board;
    private ActiveCell activeCell;
    private List<GameObject> cells;
    public string appearMsg;
    public bool isReverse {
        get {
            return _isReverse;
        }
        set {
            // Flipping direction mirrors the time within the current path, so movement resumes
            // from the same spot. Duration 4 with timeSum 1 becomes 3, and destination minus 3
            // steps lands where origin plus 1 step was.
            if (_isReverse != value) {
                if (paths.Count > 0) {
                    timeSum = paths[curPathIndex].duration - timeSum;
                    isPaused = false;
                }
            }

            _isReverse = value;
        }
    }

    /// <summary>
    /// paths is shared with the source, not copied. _isReverse is set directly, so no mirroring
    /// happens, and isPaused, board and cells keep their own values.
    /// </summary>
    public void Copy(Movement movement) {
        type = movement.type;
        centerPos = movement.centerPos;
        paths = movement.paths;
        onStartMove = movement.onStartMove;
        _isReverse = movement._isReverse;
        id = movement.id;
        curPathIndex = movement.curPathIndex;
        curTime = movement.curTime;
        timeSum = movement.timeSum;
	    activeCell = movement.activeCell;
        appearMsg = movement.appearMsg;
    }

    // Use this for initialization
    void Start() {
        board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
        board.RegistMoveObj(this);
        // centerPos starts at the spawn position, so OnTranslate fires only after a real move.
        centerPos = transform.position;

        if (gameObject.GetComponent<ActiveCell>() != null) {
            activeCell = gameObject.GetComponent<ActiveCell>();
        } else {
            activeCell = null;
        }
    }

    public void ChangeGameObject(ActiveCell post) {
        activeCell = post;
    }

    protected override void PausibleUpdate() {
        if (onStartMove && !isPaused && paths.Count > 0) {
            MovePath path = paths[curPathIndex];

            float deltaTime = Time.deltaTime;
            timeSum += deltaTime;

            // This is the holding point: the last path going forward, or the first path when
            // reversed, once its time is spent. timeSum is clamped so the final position is exact.
            if ((type == Type.LATCH || type == Type.MESSAGE) && ((!isReverse && curPathIndex == paths.Count - 1) || (isReverse && curPathIndex == 0)) && timeSum >= path.duration) {
                isPaused = true;
                timeSum = path.duration;
            } else if (timeSum < path.duration && (type == Type.LATCH || type == Type.MESSAGE) && (path.origin == path.destination)) {
                return;
            } else if (timeSum > path.duration) {
                timeSum -= path.duration;
                path = GetNextPath(isReverse);
            }

            Vector2 newPos = path.GetPosition(timeSum, isReverse);

            transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
            Vector3 position = transform.position;

            if (position != centerPos) {
                gameObject.SendMessage("OnTranslate", position, SendMessageOptions.DontRequireReceiver); //OnTranslate is defined in each body script.
            }
            centerPos = position;
            
            // This is checked against the path that is now current, on every frame it stays
            // current; an ActiveCell takes precedence over an InactiveCell.
            if(path.duration == 0) {
	            if(activeCell != null) {
       	         	board.SendMessage("Disconnect", activeCell);
       	        } else if((gameObject.GetComponent<InactiveCell>()) != null) {
	                board.SendMessage("Disconnect", gameObject.GetComponent<InactiveCell>());
                }
            }
            
            if(path.duration < 0) {
	            if(activeCell != null) {
       	         	board.SendMessage("Disappear", activeCell); //Removing active cell
       	        } else if((gameObject.GetComponent<InactiveCell>()) != null) {
	                board.SendMessage("Disappear", gameObject.GetComponent<InactiveCell>());
                }
            }
        }
    }

    /// <summary>
    /// The index wraps in both directions: with 3 paths, stepping back from 0 gives (-1 + 3) % 3 =
    /// 2.
    /// </summary>
    private MovePath GetNextPath(bool isReverse) {
        curPathIndex += (isReverse ? -1 : 1);
        curPathIndex = (curPathIndex + paths.Count) % paths.Count;

        if (curPathIndex < paths.Count) {
            return paths[curPathIndex];
        }
        return null;
    }

    private void OnPlay() {
        if (type == Type.LOOP) {
            onStartMove = true;
        } else if (type == Type.LATCH || type == Type.MESSAGE) {
            onStartMove = true;
            // Going through the setter mirrors timeSum back if the motion had been reversed, and
            // unpauses it.
            isReverse = false;
    	} else if(type == Type.BREAK) {
			GameBoard board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
			board.UnregistWallObj(gameObject, this);
        	
        	// The coroutine is started by name.
        	StartCoroutine("BreakWall");
        }
    }
    
    private IEnumerator BreakWall() {
    	if(paths.Count > 0) {
			yield return new WaitForSeconds(paths[0].duration);
	    }
    
    	GameBoard board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
    	int i;
    	// board.dataBank.breakParticlePrefab needs at least five entries.
    	for(i = 0; i < 5; i++) {
    		Instantiate(board.dataBank.breakParticlePrefab[i], transform.position, Quaternion.identity);
    	}

    	Destroy(gameObject);
    }

    private void OnStop() {
        if (type == Type.LOOP) {
            onStartMove = false;
        } else if (type == Type.LATCH || type == Type.MESSAGE) {
            // The setter unpauses, so a held LATCH or MESSAGE runs back toward path 0 and holds
            // there.
            isReverse = true;
        }
    }
}
