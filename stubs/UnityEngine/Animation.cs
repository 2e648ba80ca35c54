// Stand-in for UnityEngine legacy animation (Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode):
// clips run over their length and call their events on the GameObject by name, and may leave their object at an end
// position; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public int intParameter;
		public float floatParameter;
		public Object objectReferenceParameter;

		/// <summary>Calls functionName on the object, passing the parameter that matches the receiving method's type.</summary>
		internal void Fire(GameObject go)
		{
			foreach (Component c in go.GetComponents<MonoBehaviour>())
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != functionName) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1)
						{
							Type p = ps[0].ParameterType;
							object arg = p == typeof(string) ? stringParameter : p == typeof(float) ? floatParameter : p == typeof(int) ? intParameter
								: p == typeof(AnimationEvent) ? this : (object)objectReferenceParameter;
							go.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
						}
						else go.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
						return;
					}
		}
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		/// <summary>Where the clip leaves its object's local position when it has played forward to its end (its curves
		/// are not kept); null when it moves nothing.</summary>
		public Vector3? endPosition;
		readonly List<AnimationEvent> list = new List<AnimationEvent>();
		public AnimationEvent[] events { get { return list.ToArray(); } set { list.Clear(); list.AddRange(value); list.Sort((a, b) => a.time.CompareTo(b.time)); } }
		public void AddEvent(AnimationEvent e) { list.Add(e); list.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool fresh;
		public AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		/// <summary>Moves time by d and returns the events passed, in the order they are passed.</summary>
		internal List<AnimationEvent> Advance(float d)
		{
			List<AnimationEvent> fired = new List<AnimationEvent>();
			if (d == 0f) return fired;
			float len = length, from = time, to = time + d;
			bool loop = wrapMode == WrapMode.Loop && len > 0f, incl = fresh;
			fresh = false;
			for (int guard = 0; loop && (d > 0f ? to >= len : to <= 0f) && guard < 1000; guard++)
			{
				Passed(fired, from, d > 0f ? len : 0f, incl);
				from = d > 0f ? 0f : len; to += d > 0f ? -len : len; incl = true;
			}
			if (!loop && (d > 0f ? to >= len : to <= 0f))
			{
				Passed(fired, from, d > 0f ? len : 0f, incl);
				if (wrapMode == WrapMode.ClampForever) time = d > 0f ? len : 0f;
				else { time = 0f; enabled = false; }
				return fired;
			}
			Passed(fired, from, to, incl);
			time = to;
			return fired;
		}

		void Passed(List<AnimationEvent> fired, float from, float to, bool incl)
		{
			AnimationEvent[] es = clip.events;
			if (to >= from) { foreach (AnimationEvent e in es) if ((e.time > from || (incl && e.time == from)) && e.time <= to) fired.Add(e); }
			else for (int i = es.Length - 1; i >= 0; i--) if ((es[i].time < from || (incl && es[i].time == from)) && es[i].time >= to) fired.Add(es[i]);
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		// Runtime states belong to one Animation: a clone made by copying fields rebuilds its own from the clips.
		List<AnimationState> list;
		Animation listOwner, onOwner;
		int onTick;
		static int ticks;

		List<AnimationState> states
		{
			get
			{
				if (listOwner != this)
				{
					List<AnimationState> old = list;
					list = new List<AnimationState>();
					listOwner = this;
					if (old != null) foreach (AnimationState s in old) NewState(s.clip, s.name);
				}
				return list;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			if (clip == null || clip.name != name) return null;
			return NewState(clip, name);
		}

		public AnimationState this[string name] { get { return Find(name); } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			NewState(clip, newName);
		}
		AnimationState NewState(AnimationClip c, string name)
		{
			AnimationState st = new AnimationState(c, name);
			if (st.wrapMode == WrapMode.Default) st.wrapMode = wrapMode;
			states.Add(st);
			return st;
		}
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>Plays the named state from its current time (a running state is not restarted) and stops the others.</summary>
		public bool Play(string name)
		{
			AnimationState st = Find(name);
			if (st == null) return false;
			foreach (AnimationState s in states) if (s != st && s.enabled) { s.enabled = false; s.time = 0f; }
			if (!st.enabled) { st.enabled = true; st.fresh = true; }
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		/// <summary>Advances the playing states of every enabled Animation on an active live object by dt and fires the
		/// events passed; the default clip starts by itself when the object becomes active (playAutomatically).</summary>
		internal static void TickAll(float dt)
		{
			ticks++;
			foreach (GameObject go in Engine.LiveObjects())
				if (go != null)
					foreach (Animation a in go.GetComponents<Animation>()) a.Tick(dt);
		}

		void Tick(float dt)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			// Newly active (or a fresh clone) when it wasn't ticked on the previous frame.
			if (onOwner != this || onTick != ticks - 1)
			{
				onOwner = this;
				if (playAutomatically && clip != null && !isPlaying) { Rewind(clip.name); Play(); }
			}
			onTick = ticks;
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float d = dt * s.speed;
				List<AnimationEvent> fired = s.Advance(d);
				if (d > 0f && s.clip.endPosition.HasValue && (!s.enabled || s.time >= s.length))
					transform.localPosition = s.clip.endPosition.Value;
				foreach (AnimationEvent e in fired)
					if (this != null && gameObject.activeInHierarchy) e.Fire(gameObject);
			}
		}
	}
}
