// Stand-in for PlayMaker's PlayMakerFSM: there is no state machine here; an event is recorded and sent as a
// message of that name to the object.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public List<string> events = new List<string>();

	public void SendEvent(string eventName)
	{
		events.Add(eventName);
		SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
	}
}
