/*
 * Plays the start index animation whose name ends in i; for example, 2 gives
 * "GameStartIndexAnimation2".
 */
using UnityEngine;

public class GameStageIndex : MonoBehaviour
{
	private void DoAni(int i)
	{
		base.GetComponent<Animation>().Play("GameStartIndexAnimation" + i);
	}
}
