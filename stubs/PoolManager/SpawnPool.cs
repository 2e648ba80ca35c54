// Stand-in for PoolManager's SpawnPool (PathologicalGames): spawns copies of its prefabs by name, reusing
// despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		// The prefabs this pool can spawn, looked up by name.
		public List<Transform> prefabs = new List<Transform>();

		readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();
		readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

		public Transform Spawn(string prefabName)
		{
			return Spawn(prefabName, null);
		}

		public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefabName, t => { t.position = pos; t.rotation = rot; });
		}

		Transform Spawn(string prefabName, System.Action<Transform> place)
		{
			List<Transform> free;
			if (despawned.TryGetValue(prefabName, out free))
			{
				free.RemoveAll(t => t == null);
				if (free.Count > 0)
				{
					Transform reused = free[0];
					free.RemoveAt(0);
					if (place != null) place(reused);
					spawned[reused] = prefabName;
					reused.gameObject.SetActive(true);
					return reused;
				}
			}
			Transform prefab = prefabs.Find(p => p != null && p.name == prefabName);
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + name + ": no prefab named " + prefabName);
				return null;
			}
			GameObject go = (GameObject)Instantiate(prefab.gameObject);
			go.name = prefabName;
			Transform inst = go.transform;
			inst.parent = transform;
			if (place != null) place(inst);
			spawned[inst] = prefabName;
			go.SetActive(true);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			string prefabName;
			if (instance == null || !spawned.TryGetValue(instance, out prefabName)) return;
			spawned.Remove(instance);
			instance.gameObject.SetActive(false);
			List<Transform> free;
			if (!despawned.TryGetValue(prefabName, out free))
				despawned[prefabName] = free = new List<Transform>();
			free.Add(instance);
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.ContainsKey(instance);
		}
	}
}
