using UnityEngine;
using Object = UnityEngine.Object;

/*
 *  DestroyObject destroy instance of itself after time showed by user
 *  you should add this script to object which you want to destroy.
 *  DestroyObject.dTime is time value to destroy
 *  
 *  destroy process
 *  1) wait
 *  2) if delete property is on, destroy instance of itself. exit
 *  3) if pool property is assigned, add this object to pool. exit
 *  4) not delete, not pool then set false itself through Utils.UIActive() static method.
 */
public class DestroyObject : MonoBehaviour
{
    /// <summary>
    /// Seconds counted from the moment the object is enabled.
    /// </summary>
    public float dTime;
    public bool delete = true;
    public bool clearProgressCache;
    public bool clearCharProgressCache;
    [HideInInspector]
    public Container pool;

    private float time;
    private bool start = false;
    /// <summary>
    /// Set by Deactivate to stop the timed Close; it is cleared only by the next enable or by
    /// Reset.
    /// </summary>
    private bool locked = false;

    private void OnEnable()
    {
        time = 0;
        // Re-enabling restarts the countdown, so pooled or reactivated objects wait the full dTime
        // again.
        start = true;
        locked = false;
    }

    private void OnDisable()
    {
        Reset();
    }

    // Update is called once per frame
    private void Update()
    {
        if (start)
        {
            time += Time.deltaTime;
            if (time >= dTime && !locked)
            {
                Close();
                // Close fires at most once per enable.
                start = false;
            }
        }
    }

    public void Reset()
    {
        time = 0;
        locked = false;
    }

    public void Close()
    {
        // clearProgressCache is checked before delete: it only closes the progress dialog and
        // leaves this object alive.
        if (clearProgressCache)
        {
            DialogManager.Instance.CloseProgress();
        }
        else if (delete)
        {
            Destroy(gameObject);
        }
        else if (pool != null)
        {
            pool.Remove(transform);
        }
        else
        {
            Utils.UIActive(gameObject, false, true);
        }
    }

    public void Deactivate()
    {
        locked = true;
    }
}
