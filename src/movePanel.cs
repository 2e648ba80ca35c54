using UnityEngine;
using System;

/// <summary>
/// One parallax layer of the level map: SpringScroll moves go to the camera x times moverate.
/// </summary>
[Serializable]
public class movePanel {
	public Transform go;
	public float moverate;
}
