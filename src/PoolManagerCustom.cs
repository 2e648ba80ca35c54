using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive objects by key for reuse (e.g. the cores of the tentacles), under this object.
/// Components implementing IPool are told when their object leaves or re-enters the pool.
/// </summary>
public class PoolManagerCustom : MonoBehaviour {
	private Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

	/// <summary>
	/// A pooled object of that key, active again, or a new instance of the prefab when the pool is
	/// empty.
	/// </summary>
	public GameObject Pop(string key, GameObject prefab) {
		Stack<GameObject> pool;
		if (pools.TryGetValue(key, out pool)) {
			while (pool.Count > 0) {
				GameObject obj = pool.Pop();
				// Skips objects destroyed while they were pooled.
				if (obj != null) {
					obj.SetActive(true);
					foreach (MonoBehaviour comp in obj.GetComponentsInChildren<MonoBehaviour>()) {
						IPool pooled = comp as IPool;
						if (pooled != null)
							pooled.OnPoolActive();
					}
					return obj;
				}
			}
		}
		GameObject newObj = Instantiate(prefab);
		newObj.transform.parent = transform;
		return newObj;
	}

	/// <summary>
	/// Deactivates the object and keeps it under this object until Pop takes it again.
	/// </summary>
	public void Push(string key, GameObject obj) {
		if (obj == null)
			return;
		foreach (MonoBehaviour comp in obj.GetComponentsInChildren<MonoBehaviour>()) {
			IPool pooled = comp as IPool;
			if (pooled != null)
				pooled.OnPoolDeactive();
		}
		obj.SetActive(false);
		obj.transform.parent = transform;

		Stack<GameObject> pool;
		if (!pools.TryGetValue(key, out pool)) {
			pool = new Stack<GameObject>();
			pools[key] = pool;
		}
		pool.Push(obj);
	}
}
