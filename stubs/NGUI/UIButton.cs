// Stand-in for NGUI's UIButton, EventDelegate and UICamera's tap: a tap sends OnClick to the object, and an
// enabled UIButton on it runs its On Click delegates.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	// Changing the normal sprite changes the look of the sprite on the button's object.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	public void OnClick()
	{
		if (!isEnabled || !enabled) return;
		UIButton previous = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = previous; }
	}
}

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// Calls the method; a one-argument method gets the tapped button's object (or the target's own object).
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != methodName) continue;
				int count = m.GetParameters().Length;
				if (count > 1) continue;
				object arg = UIButton.current != null ? UIButton.current.gameObject : target.gameObject;
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, count == 0 ? null : new object[] { arg }, null);
				return true;
			}
		}
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}

public class UICamera : MonoBehaviour
{
	// What NGUI's camera does when an object is tapped.
	public static void Tap(GameObject go)
	{
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
