/*
 * Relays OnAnimationComplete to receiver as message, ignoring a receiver without that method.
 */
using UnityEngine;

public class OnAnimationComplete_SendMessage : MonoBehaviour
{
	public GameObject receiver;
	public string message;
	
	void OnAnimationComplete()
	{
		receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
