// Stand-in for UnityEngine.Camera: an orthographic camera looking along +Z from its transform position
// (its rotation is ignored); converts between screen, viewport and world points.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Enabled cameras on active live objects, in creation order.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.LiveObjects())
					if (go != null && go.activeInHierarchy)
						foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}
		/// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get { foreach (Camera c in allCameras) if (c.gameObject.tag == "MainCamera") return c; return null; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
	}
}
