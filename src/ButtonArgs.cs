/*
 * Holds an int, float and string value set on a GameObject.
 */
using UnityEngine;

public class ButtonArgs : MonoBehaviour
{
	public int intValue;
	public float floatValue;
	public string strValue = string.Empty;
}
