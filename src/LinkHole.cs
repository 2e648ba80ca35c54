/*
 * Abstract base for bodies that tentacles can link to. Awake caches the collider of the child
 * named LinkHole, Start registers the object with GameBoard, and GetLinkPoint turns that collider
 * into the point where a tentacle from a given origin attaches. Subclasses handle linking,
 * unlinking and seed injection.
 */
using UnityEngine;

public abstract class LinkHole : PausibleBehaviour {
    public int tID = -1;
    private Collider linkCollider;

    protected abstract void OnLinked(GameObject obj);
    protected abstract void OnUnlinked(GameObject obj);
    public abstract void OnInjectSeed(object[] aParam);

    public void Awake() {
	    linkCollider = Utils.getChildObj(gameObject, "LinkHole").GetComponent<Collider>();
    }
	
    public void Start() {
        GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().RegistLinkable(this);
    }

    protected override void PausibleUpdate() {
    }

    public Vector3 GetLinkPoint(Vector3 origin) {
        if (linkCollider != null) {
            // For any collider other than a capsule, the collider's centre itself is returned.
            Vector3 point = linkCollider.bounds.center, result = point;
            if (linkCollider is CapsuleCollider) {
                CapsuleCollider capsuleCollider = (CapsuleCollider)linkCollider;
                Line2 line = new Line2(origin, point);
                // For a capsule, Line2 is asked for the position at the line's length minus the
                // capsule radius along the line's angle, and the centre's z is kept.
                Vector2 rimPoint = line.PositionWithAngle(line.Distance() - capsuleCollider.radius, line.Angle());
                result = Utils.vector2to3(rimPoint, result.z);
            }
            return result;
        }
        // This fixed point is returned when no link collider was found.
        return new Vector3(-100.0f, -100.0f, -100.0f);
    }

    /// <summary>
    /// Uses this object's own collider, not the cached child collider.
    /// </summary>
    public Bounds GetBounds() {
        return gameObject.GetComponent<Collider>().bounds;
    }
}
