/*
 * Serializable data for one timed effect: its kind, timing, effect prefabs, numeric parameters and
 * untyped extra arguments.
 */
using UnityEngine;

[System.Serializable]
public class Buff {
	public enum Type {SEED_SPEED_DOWN,SEED_SPEED_UP,SEED_PLUS,SEED_MINUS,NUCLIA_SEED_PLUS,BREAK_WALL,CHANGE_TO_CHLORY};
	public Type type = Type.SEED_SPEED_UP;
	public float startTime;
	public float duration;
	public float time;
	public GameObject[] effectPrefab;
	public GameObject effectObj;
	public float[] values;
	public GameObject receiver;
	public Item item;
	public object[] objs;

	/// <summary>
	/// Fields are copied by assignment, so the clone shares the same arrays and effect object;
	/// receiver and item are not copied and keep their defaults.
	/// </summary>
	public Buff Clone() {
		return new Buff() {
			type = this.type,
			startTime = this.startTime,
			duration = this.duration,
			time = this.time,
			effectPrefab = this.effectPrefab,
			effectObj = this.effectObj,
			values = this.values,
			objs = this.objs
		};
	}
}
