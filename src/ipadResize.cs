/*
 * Rescales the object in Awake by screen aspect ratio. Below 1.49 (e.g. 1024x768, 1.33) it uses
 * ipadrate and moves y to ipostion; from 1.49 up to 1.59 it uses iphonerate. Wider screens keep
 * their setup.
 */
using UnityEngine;

public class ipadResize : MonoBehaviour {

    public float ipostion;
    public float iphonerate;
    public float ipadrate;

    void Awake()
    {
        float rate= (float)Screen.width / (float)Screen.height;

        if (rate < 1.49)
        {
            gameObject.transform.localScale = new Vector3(ipadrate, ipadrate, 0);
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, ipostion, 0);
        }
        else if (1.49 <= rate && rate < 1.59)
        {
            gameObject.transform.localScale = new Vector3(iphonerate, iphonerate, 0);
        }
    }
}
