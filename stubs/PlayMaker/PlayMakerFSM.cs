// Stand-in for PlayMaker's PlayMakerFSM: runs the states its scene gives it. It starts in the first state; entering a
// state shows that state's object and hides the other states' objects, then sends the state's message (if any) to its
// own object; an event takes the current state's transition of that name, and is ignored where it has none.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public class FsmState
	{
		public string name;
		public GameObject shows;
		public string message;
		public Dictionary<string, string> transitions = new Dictionary<string, string>();
	}

	public List<FsmState> states = new List<FsmState>();
	FsmState current;

	public FsmState AddState(string name, GameObject shows, string message = null)
	{
		FsmState state = new FsmState { name = name, shows = shows, message = message };
		states.Add(state);
		return state;
	}

	void Start()
	{
		if (current == null && states.Count > 0) Enter(states[0]);
	}

	public void SendEvent(string eventName)
	{
		Start();
		string next;
		if (current != null && current.transitions.TryGetValue(eventName, out next))
			Enter(states.Find(s => s.name == next));
	}

	void Enter(FsmState state)
	{
		current = state;
		foreach (FsmState s in states)
			if (s.shows != null) s.shows.SetActive(s == state);
		if (state.message != null) SendMessage(state.message);
	}
}
