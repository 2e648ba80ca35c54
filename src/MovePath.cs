/*
 * One straight movement segment: the position runs linearly from origin to destination over
 * duration seconds, either forward or backward.
 */
using UnityEngine;

public class MovePath {
    
    public enum Method {
        LINEAR, CIRCLE
    }

    public Method method;
    public Vector2 origin = Vector2.zero;
    public Vector2 destination = Vector2.zero;
    public float angle;
    public float duration;

    public MovePath(Vector2 origin, Vector2 destination, float duration, float angle) {
        this.origin = origin;
        this.destination = destination;
        this.duration = duration;
        this.angle = angle;
    }

    /// <summary>
    /// Velocity per second; it is zero when duration is not positive.
    /// </summary>
    public Vector2 GetDeltaMove() {
		Vector2 deltaMove = destination - origin;
        deltaMove = duration>0 ? deltaMove/duration : Vector2.zero;
        return deltaMove;
    }

    public float GetDeltaAngle() {
        return angle / duration;
    }

    /// <summary>
    /// Time is capped at duration. Example: origin (0,0), destination (4,2) and duration 2 give
    /// velocity (2,1); time 1 gives (2,1) both forward and reversed, and time 5 gives (4,2)
    /// forward.
    /// </summary>
    public Vector2 GetPosition(float time, bool isReverse) {
        if (!isReverse) {
            return origin + GetDeltaMove() * Mathf.Min(time, duration);
        } else {
            return destination + (-GetDeltaMove()) * Mathf.Min(time, duration);
        }
    }
}
